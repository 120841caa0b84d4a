/*
 * Declares the rule switch stage's editable settings. Class-level attributes give each field its
 * label, start value and range, and each property's DisplayInputField repeats that name. The
 * colour and shape blocks each have tutorial, practice, remedial and assessment switches; the
 * mixed block has no assessment switch. Assessment sizes are set counts per block. A group of
 * MaxRepeat limits and the chosen SequenceGenerator describe the assessment order, and timing and
 * layout values are doubles. TaskOnlyType uses EFMatRuleSwitchTaskConfig's own enum, not the
 * congruency enum used by the flanker and countermanding stages.
 */
using System.Collections.Generic;
using EFMatCongruency;
using EFMatRuleSwitch;
using RALNOFEN.Parameters;
using SequenceGeneratorAlgorithm;

namespace Stimuli
{
    /// <summary>
    /// Settings of the EFMat rule switch stage (colour, shape and mixed blocks), which its panel
    /// copies into EFMatRuleSwitchTaskConfig. Durations are in seconds. A TaskOnlyType other than
    /// None runs that one block alone and ignores the enable flags.
    /// </summary>
    [PropertyChoiceTitle("EFMat Rule Switch Task", "EFMatRuleSwitchTask")]
    [PropertyChoiceInfo("The EFMat Rule Switch Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", initialValue: "EFMat Rule Switch Task")]
    [EnumDropdownDisplay("TaskOnlyType", "Task Only Type", EFMatRuleSwitchTaskConfig.TaskOnlyType.None)]
    [EnumDropdownDisplay("StimType", "Stim Type", EFMatCongruencyDatasetItem.StimType.Shapes, "GetStimType")]
    [BoolDisplay("EnableNewTutorial", "Enable New Tutorial", initialValue: false)]
    [BoolDisplay("EnableColorTutorial", "Enable Color Tutorial", initialValue: true)]
    [BoolDisplay("EnableColorPractice", "Enable Color Practice", initialValue: true)]
    [BoolDisplay("EnableColorRemedial", "Enable Color Remedial", initialValue: true)]
    [BoolDisplay("EnableColorAssessment", "Enable Color Assessment", initialValue: true)]
    [BoolDisplay("EnableShapeTutorial", "Enable Shape Tutorial", initialValue: true)]
    [BoolDisplay("EnableShapePractice", "Enable Shape Practice", initialValue: true)]
    [BoolDisplay("EnableShapeRemedial", "Enable Shape Remedial", initialValue: true)]
    [BoolDisplay("EnableShapeAssessment", "Enable Shape Assessment", initialValue: true)]
    [BoolDisplay("EnableMixedTutorial", "Enable Mixed Tutorial", initialValue: true)]
    [BoolDisplay("EnableMixedPractice", "Enable Mixed Practice", initialValue: true)]
    [BoolDisplay("EnableMixedRemedial", "Enable Mixed Remedial", initialValue: true)]
    [IntFieldDisplay("MixedAssessmentSets", "Mixed Assessment Sets", initialValue: 8, minValue: 0, maxValue: 50)]
    [IntFieldDisplay("ColorAssessmentSets", "Color Assessment Sets", initialValue: 5, minValue: 0, maxValue: 50)]
    [IntFieldDisplay("ShapeAssessmentSets", "Shape Assessment Sets", initialValue: 5, minValue: 0, maxValue: 50)]
    [IntFieldDisplay("LetterNumberAssessmentSets", "Letter Number Assessment Sets", initialValue: 8, minValue: 0, maxValue: 50)]
    [IntFieldDisplay("SinglePracticeErrorsForRemedial", "Single Practice Errors For Remedial", initialValue: 1, minValue: 0, maxValue: 50)]
    [IntFieldDisplay("MixedPracticeErrorsForRemedial", "Mixed Practice Errors For Remedial", initialValue: 1, minValue: 0, maxValue: 50)]
    [IntFieldDisplay("MaxRepeatExactType", "Max Repeat Exact Type", initialValue: 3, minValue: 1, maxValue: 50)]
    [IntFieldDisplay("MaxRepeatSwitch", "Max Repeat Switch", initialValue: 3, minValue: 1, maxValue: 50)]
    [IntFieldDisplay("MaxRepeatCongruent", "Max Repeat Congruent", initialValue: 3, minValue: 1, maxValue: 50)]
    [IntFieldDisplay("MaxRepeatIncongruent", "Max Repeat Incongruent", initialValue: 3, minValue: 1, maxValue: 50)]
    [IntFieldDisplay("MaxRepeatCongruentSwitch", "Max Repeat Congruent Switch", initialValue: 3, minValue: 1, maxValue: 50)]
    [IntFieldDisplay("MaxRepeatIncongruentSwitch", "Max Repeat Incongruent Switch", initialValue: 3, minValue: 1, maxValue: 50)]
    [DoubleFieldDisplay("PreTaskTime", "Pre Task Time", initialValue: 0.5, minValue: 0, valueDesignation: "s")]
    [DoubleFieldDisplay("ResponseTime", "Response Time", initialValue: 15.0, minValue: 0, valueDesignation: "s")]
    [DoubleFieldDisplay("StimDisplayTime", "Stim Display Time", initialValue: 0.5, minValue: 0, valueDesignation: "s")]
    [DoubleFieldDisplay("FeedbackTime", "Feedback Time", initialValue: 1.5, minValue: 0, valueDesignation: "s")]
    [DoubleFieldDisplay("ITITime", "ITI Time", initialValue: 0.5, minValue: 0, valueDesignation: "s")]
    [DoubleFieldDisplay("StimSeparation", "Stim Separation", initialValue: 0.17, minValue: 0)]
    [DoubleFieldDisplay("PanelScale", "Panel Scale", initialValue: 1.0, minValue: 0)]
    public class EFMatRuleSwitchTaskStageInfo : GeneralBatteryStageInfo
    {
        // Starts at None. Its dropdown attribute names no list method, while StimType's dropdown
        // takes its two entries from GetStimType.
        [DisplayInputField("TaskOnlyType")]
        public EFMatRuleSwitchTaskConfig.TaskOnlyType TaskOnlyType { get; set; }
        [DisplayInputField("StimType")]
        public EFMatCongruencyDatasetItem.StimType StimType { get; set; }

        // EnableNewTutorial starts false. All eleven block flags below (four colour, four shape,
        // three mixed) start true.
        [DisplayInputField("EnableNewTutorial")]
        public bool EnableNewTutorial { get; set; }
        [DisplayInputField("EnableColorTutorial")]
        public bool EnableColorTutorial { get; set; }
        [DisplayInputField("EnableColorPractice")]
        public bool EnableColorPractice { get; set; }
        [DisplayInputField("EnableColorRemedial")]
        public bool EnableColorRemedial { get; set; }
        [DisplayInputField("EnableColorAssessment")]
        public bool EnableColorAssessment { get; set; }
        [DisplayInputField("EnableShapeTutorial")]
        public bool EnableShapeTutorial { get; set; }
        [DisplayInputField("EnableShapePractice")]
        public bool EnableShapePractice { get; set; }
        [DisplayInputField("EnableShapeRemedial")]
        public bool EnableShapeRemedial { get; set; }
        [DisplayInputField("EnableShapeAssessment")]
        public bool EnableShapeAssessment { get; set; }
        // The mixed block has no assessment switch here; its assessment size is
        // MixedAssessmentSets.
        [DisplayInputField("EnableMixedTutorial")]
        public bool EnableMixedTutorial { get; set; }
        [DisplayInputField("EnableMixedPractice")]
        public bool EnableMixedPractice { get; set; }
        [DisplayInputField("EnableMixedRemedial")]
        public bool EnableMixedRemedial { get; set; }

        // Assessment length is counted in sets rather than rounds. Mixed starts at 8, and colour
        // and shape start at 5 each; all have a range of 0 to 50.
        [DisplayInputField("MixedAssessmentSets")]
        public int MixedAssessmentSets { get; set; }
        [DisplayInputField("ColorAssessmentSets")]
        public int ColorAssessmentSets { get; set; }
        [DisplayInputField("ShapeAssessmentSets")]
        public int ShapeAssessmentSets { get; set; }
        // Starts at 8, range 0 to 50, like the mixed set count.
        [DisplayInputField("LetterNumberAssessmentSets")]
        public int LetterNumberAssessmentSets { get; set; }
        // There is one single-practice threshold rather than separate ones for colour and shape,
        // plus one for mixed practice. Both start at 1 and take 0 to 50.
        [DisplayInputField("SinglePracticeErrorsForRemedial")]
        public int SinglePracticeErrorsForRemedial { get; set; }
        [DisplayInputField("MixedPracticeErrorsForRemedial")]
        public int MixedPracticeErrorsForRemedial { get; set; }

        // Six repeat limits for the assessment order. Each starts at 3 with a range of 1 to 50, so
        // 0 cannot be entered and 1 is the lowest allowed limit.
        [DisplayInputField("MaxRepeatExactType")]
        public int MaxRepeatExactType { get; set; }
        [DisplayInputField("MaxRepeatSwitch")]
        public int MaxRepeatSwitch { get; set; }
        [DisplayInputField("MaxRepeatCongruent")]
        public int MaxRepeatCongruent { get; set; }
        [DisplayInputField("MaxRepeatIncongruent")]
        public int MaxRepeatIncongruent { get; set; }
        // The last two limits cover the congruent and incongruent cases that coincide with a
        // switch. They have the same start and range as the four above.
        [DisplayInputField("MaxRepeatCongruentSwitch")]
        public int MaxRepeatCongruentSwitch { get; set; }
        [DisplayInputField("MaxRepeatIncongruentSwitch")]
        public int MaxRepeatIncongruentSwitch { get; set; }

        // Seconds, each with a lower bound of 0 only. PreTaskTime starts at 0.5, the response
        // window at 15.0 and the stimulus display at 0.5.
        [DisplayInputField("PreTaskTime")]
        public double PreTaskTime { get; set; }
        [DisplayInputField("ResponseTime")]
        public double ResponseTime { get; set; }
        [DisplayInputField("StimDisplayTime")]
        public double StimDisplayTime { get; set; }
        // Feedback starts at 1.5 seconds and the inter-trial interval at 0.5, the same starts as
        // the flanker stage.
        [DisplayInputField("FeedbackTime")]
        public double FeedbackTime { get; set; }
        [DisplayInputField("ITITime")]
        public double ITITime { get; set; }
        // Layout values without a unit. Separation starts at 0.17 and panel scale at 1.0, matching
        // the flanker stage, but this stage has no StimSize field.
        [DisplayInputField("StimSeparation")]
        public double StimSeparation { get; set; }
        [DisplayInputField("PanelScale")]
        public double PanelScale { get; set; }

        /// <summary>
        /// The trial order of the assessments; the first listed generator when the battery names
        /// none.
        /// </summary>
        [AppendSelection(
            typeof(EFMatRuleSwitchStandardSequenceGenerator),
            typeof(EFMatRuleSwitchFixedTrialsGenerator),
            typeof(EFMatRuleSwitchCongruentIncongruentSequenceGenerator)
        )]
        public ISequenceGeneratorAlgorithm SequenceGenerator { get; set; }

        // Fixed text, the same string as the PropertyChoiceTitle name and the StageLabel start
        // value.
        public override string DisplayStageTypeText
        {
            get
            {
                return "EFMat Rule Switch Task";
            }
        }

        // DisplayText and DisplayName both return the inherited StageLabel, so a label edit
        // changes both.
        public override string DisplayText
        {
            get { return StageLabel; }
        }

        public override string DisplayName
        {
            get { return StageLabel; }
        }

        /// <summary>
        /// Shapes and cats-and-dogs are the stimulus sets of the colour/shape blocks.
        /// </summary>
        public static List<ValueNamePair> GetStimType()
        {
            // A new list on each call. Unlike the flanker stage, Shapes is shown under its own
            // name rather than as Arrows.
            return new List<ValueNamePair>() {
                    new ValueNamePair((int)EFMatCongruencyDatasetItem.StimType.Shapes, "Shapes"),
                    new ValueNamePair((int)EFMatCongruencyDatasetItem.StimType.CatsAndDogs, "Cats and Dogs"),
                };
        }
    }
}
