/*
 * Declare the editor properties that size the Chegss stimulus image and lay out its response
 * button grid. Each IntFieldDisplay names a property, its label, its default and its smallest
 * allowed value, and the DisplayInputField on the property refers to it by that name.
 */
using RALNOFEN.Parameters;
using SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions;
using SimpleStimulusResponse.PART.StageInfoOptions.StimOptions;

namespace Chegss {
    [PropertyChoiceTitle("Custom Stimulus Options")]
    [IntFieldDisplay("ImageWidth", "Image Width", 275, minValue: 1)]
    [IntFieldDisplay("ImageHeight", "Image Height", 275, minValue: 1)]
    public class ChegssCustomStimOptions : SimpleStimulusResponseStimOptionsBase {
        [DisplayInputField("ImageWidth")]
        public int ImageWidth { get; set; }

        [DisplayInputField("ImageHeight")]
        public int ImageHeight { get; set; }
    }

    [PropertyChoiceTitle("Custom Response Options")]
    [IntFieldDisplay("NumRows", "Number Of Rows", 1, minValue: 1)]
    [IntFieldDisplay("ButtonWidth", "Button Width", 200, minValue: 1)]
    [IntFieldDisplay("ButtonHeight", "Button Height", 200, minValue: 1)]
    [IntFieldDisplay("HorizontalButtonSpacing", "Horizontal Button Spacing", 20, minValue: 0)]
    [IntFieldDisplay("VerticalButtonSpacing", "Vertical Button Spacing", 20, minValue: 0)]
    public class ChegssCustomResponseOptions : CommonPropertyGroup, ISimpleStimulusResponseResponseOptions {
        /// <summary>
        /// The response view puts this into the grid layout's constraintCount, so it counts rows
        /// only when the grid is set to a fixed row count.
        /// </summary>
        [DisplayInputField("NumRows")]
        public int NumRows { get; set; }

        [DisplayInputField("ButtonWidth")]
        public int ButtonWidth { get; set; }

        [DisplayInputField("ButtonHeight")]
        public int ButtonHeight { get; set; }

        /// <summary>
        /// Spacings may be 0, while sizes must be at least 1.
        /// </summary>
        [DisplayInputField("HorizontalButtonSpacing")]
        public int HorizontalButtonSpacing { get; set; }

        [DisplayInputField("VerticalButtonSpacing")]
        public int VerticalButtonSpacing { get; set; }
    }
}
