/*
 * Holds the values of a hand-set button grid, one integer per property. Each IntFieldDisplay
 * attribute gives a field its label, default and lowest value, and DisplayInputField ties a
 * property to the field of the same name.
 */
using RALNOFEN.Parameters;

namespace SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions
{
    /// <summary>
    /// A hand-set button grid for the Core Gilt response view: rows, button size and spacing, in
    /// rect units.
    /// </summary>
    [PropertyChoiceTitle("Custom Response Options")]
    [IntFieldDisplay("NumRows", "Number Of Rows", 1, minValue: 1)]
    [IntFieldDisplay("ButtonWidth", "Button Width", 200, minValue: 1)]
    [IntFieldDisplay("ButtonHeight", "Button Height", 100, minValue: 1)]
    [IntFieldDisplay("HorizontalButtonSpacing", "Horizontal Button Spacing", 20, minValue: 0)]
    [IntFieldDisplay("VerticalButtonSpacing", "Vertical Button Spacing", 20, minValue: 0)]
    public class CoreGiltCustomResponseOptions : CommonPropertyGroup, ISimpleStimulusResponseResponseOptions
    {
        /// <summary>
        /// The row count has a minimum and default of 1; by default the buttons are 200 by 100 with
        /// gaps of 20.
        /// </summary>
        [DisplayInputField("NumRows")]
        public int NumRows { get; set; }

        [DisplayInputField("ButtonWidth")]
        public int ButtonWidth { get; set; }

        [DisplayInputField("ButtonHeight")]
        public int ButtonHeight { get; set; }

        [DisplayInputField("HorizontalButtonSpacing")]
        public int HorizontalButtonSpacing { get; set; }

        [DisplayInputField("VerticalButtonSpacing")]
        public int VerticalButtonSpacing { get; set; }
    }
}
