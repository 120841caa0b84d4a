/*
 * Settings for a rule switch task stage: the stimulus type, which assessment comes first, the
 * pre-task time, how many mixed, shape and color sets to run, and whether to skip the end screen.
 * Both enum types come from the aliased RuleSwitchEngine type, and the two static methods build
 * their dropdowns. The stage accepts any values and adds nothing to the rectifier.
 */
using System;
using System.Collections.Generic;

using RALNOFEN.Study;
using RALNOFEN.Parameters;
using RuleSwitchEngine = EFMatCongruency.EFMatCongruencyDatasetItem;

namespace Stimuli
{
    /// <summary>
    /// Set counts are limited to 0 through 50, with mixed sets starting at 8 and shape and color
    /// sets at 5 each. The pre-task time must be at least 0.01 seconds and starts at 0.5.
    /// </summary>
    [PropertyChoiceTitle("Rule Switch Task", "RuleSwitchTask")]
    [PropertyChoiceInfo("The Rule Switch Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", initialValue: "Rule Switch Task")]
    [EnumDropdownDisplay("StimType", "Stim Type", default, "GetStimType")]

    [IntFieldDisplay("MixedAssessmentSets", "Mixed Assessment Sets (8)", initialValue: 8, minValue: 0, maxValue: 50)]
    [IntFieldDisplay("ShapeAssessmentSets", "Shape Assessment Sets (4)", initialValue: 5, minValue: 0, maxValue: 50)]
    [IntFieldDisplay("ColorAssessmentSets", "Color Assessment Sets (4)", initialValue: 5, minValue: 0, maxValue: 50)]
    [DoubleFieldDisplay("PreTaskTime", "Pre Task Time", initialValue: 0.5, minValue: 0.01, valueDesignation: "s")]
    [EnumDropdownDisplay("FirstAssessment", "First Assessment", default, "GetFirstType")]
    [BoolDisplay("SkipEndScreen", "Skip End Screen", initialValue: true)]

    public class RuleSwitchStageInfo : GeneralBatteryStageInfo
    {
        [DisplayInputField("StimType")]
        public RuleSwitchEngine.StimType StimType { get; set; }

        [DisplayInputField("FirstAssessment")]
        public RuleSwitchEngine.FirstAssessment FirstAssessment { get; set; }

        [DisplayInputField("PreTaskTime")]
        public double PreTaskTime { get; set; } = 0;

        #region Assessment set amounts

        [DisplayInputField("MixedAssessmentSets")]
        public int MixedAssessmentSets { get; set; } = 0;

        [DisplayInputField("ColorAssessmentSets")]
        public int ColorAssessmentSets { get; set; } = 0;

        [DisplayInputField("ShapeAssessmentSets")]
        public int ShapeAssessmentSets { get; set; } = 0;

        [DisplayInputField("SkipEndScreen")]
        public bool SkipEndScreen { get; set; }

        #endregion

        public override string DisplayStageTypeText => "Rule Switch Task";

        public override string DisplayText => StageLabel;

        public override string DisplayName => StageLabel;

        /// <summary>
        /// Returns true without checking anything, so every combination of values passes here.
        /// </summary>
        public override bool CurrentValuesValid()
        {
            return true;
        }

        public override void UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
        }

        /// <summary>
        /// Lists the two stimulus types, Shapes and Cats and Dogs, as enum values cast to int with
        /// their labels.
        /// </summary>
        public static List<ValueNamePair> GetStimType()
        {
            return new List<ValueNamePair>() {
                    new ValueNamePair((int)RuleSwitchEngine.StimType.Shapes, "Shapes"),
                    new ValueNamePair((int)RuleSwitchEngine.StimType.CatsAndDogs, "Cats and Dogs"),
                };
        }

        /// <summary>
        /// Lists the two first-assessment choices, labelled Shapes and Colors.
        /// </summary>
        public static List<ValueNamePair> GetFirstType()
        {
            return new List<ValueNamePair>() {
                    new ValueNamePair((int)RuleSwitchEngine.FirstAssessment.Shape, "Shapes"),
                    new ValueNamePair((int)RuleSwitchEngine.FirstAssessment.Color, "Colors"),
                };
        }
    }
}
