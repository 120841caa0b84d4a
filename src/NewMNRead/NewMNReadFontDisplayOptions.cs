/*
 * Option group that adds a starting font size, in points, to the inherited percentage decrease;
 * the attributes name the group and bind the property to its input field.
 */
using RALNOFEN.Parameters;

namespace NewMNRead{
    [PropertyChoiceTitle("Font Display Options")]
    [DoubleFieldDisplay("StartingFontSize", "Starting Font Size", 150d, -double.MaxValue, double.MaxValue, "pt")]
    public class NewMNReadFontDisplayOptions : NewMNReadStimulusDisplayOptionsBase
    {

        [DisplayInputField("StartingFontSize")]
        public double StartingFontSize { get; set; }
    }
}
