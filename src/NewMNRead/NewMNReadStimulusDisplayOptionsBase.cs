/*
 * Base display-option group holding an integer percentage decrease, bound through its attribute to
 * an input field shown in percent.
 */
using RALNOFEN.Parameters;

namespace NewMNRead{
    [IntFieldDisplay("PercentageDecrease", "Percentage Decrease", 10, 0, 100, "%")]
    public class NewMNReadStimulusDisplayOptionsBase : CommonPropertyGroup, INewMNReadStimulusDisplayOptions
    {

        [DisplayInputField("PercentageDecrease")]
        public int PercentageDecrease { get; set; }
    }
}
