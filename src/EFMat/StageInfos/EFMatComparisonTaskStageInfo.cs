/*
 * Declares an editor-configurable stage: the class attributes give each field its label, initial
 * value and bounds, and each property is tied to its field by the matching DisplayInputField key.
 * The stim type dropdown takes its choices from GetStimType, named in its attribute. The display
 * texts use the inherited StageLabel, so the label typed in the editor names the stage.
 */
using System.Collections.Generic;
using EFMatComparison;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// Settings of the EFMat number comparison stage, which EFMatComparisonTaskModePanel copies
    /// into the task's config: the kind of numbers, how many pairs the practice (and its remedial
    /// repeat) and the assessment show, how many practice errors bring the remedial block, and
    /// how long (s) the practice's right/wrong mark stands.
    /// </summary>
    [PropertyChoiceTitle("EFMat Comparison Task", "EFMatComparisonTask")]
    [PropertyChoiceInfo("The EFMat Number Comparison Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", initialValue: "EFMat Comparison Task")]
    [EnumDropdownDisplay("StimType", "Stim Type", EFMatComparisonDatasetItem.StimType.WholeNumbers, "GetStimType")]
    [BoolDisplay("EnablePractice", "Enable Practice", initialValue: true)]
    [BoolDisplay("EnableRemedial", "Enable Remedial", initialValue: true)]
    [IntFieldDisplay("PracticePairs", "Practice Pairs", initialValue: 4, minValue: 1, maxValue: 50)]
    [IntFieldDisplay("AssessmentPairs", "Assessment Pairs", initialValue: 16, minValue: 1, maxValue: 100)]
    [IntFieldDisplay("PracticeErrorsForRemedial", "Practice Errors For Remedial", initialValue: 1, minValue: 0, maxValue: 50)]
    [DoubleFieldDisplay("FeedbackTime", "Feedback Time", initialValue: 1.5, minValue: 0, valueDesignation: "s")]
    public class EFMatComparisonTaskStageInfo : GeneralBatteryStageInfo
    {
        /// <summary>
        /// Each key matches the first argument of one class-level display attribute, which supplies
        /// the field's label, default and bounds.
        /// </summary>
        [DisplayInputField("StimType")]
        public EFMatComparisonDatasetItem.StimType StimType { get; set; }

        [DisplayInputField("EnablePractice")]
        public bool EnablePractice { get; set; }
        [DisplayInputField("EnableRemedial")]
        public bool EnableRemedial { get; set; }

        /// <summary>
        /// Editor bounds are 1 to 50 with default 4; the assessment count below allows 1 to 100
        /// with default 16.
        /// </summary>
        [DisplayInputField("PracticePairs")]
        public int PracticePairs { get; set; }
        [DisplayInputField("AssessmentPairs")]
        public int AssessmentPairs { get; set; }
        [DisplayInputField("PracticeErrorsForRemedial")]
        public int PracticeErrorsForRemedial { get; set; }

        [DisplayInputField("FeedbackTime")]
        public double FeedbackTime { get; set; }

        /// <summary>
        /// A fixed type name that stays the same whatever label the user enters.
        /// </summary>
        public override string DisplayStageTypeText
        {
            get
            {
                return "EFMat Comparison Task";
            }
        }

        /// <summary>
        /// This and DisplayName both return StageLabel, so renaming the stage changes both.
        /// </summary>
        public override string DisplayText
        {
            get { return StageLabel; }
        }

        public override string DisplayName
        {
            get { return StageLabel; }
        }

        /// <summary>
        /// Each pair stores an enum value cast to int and its readable name; a new StimType member
        /// appears in the dropdown only if it is added here.
        /// </summary>
        public static List<ValueNamePair> GetStimType()
        {
            return new List<ValueNamePair>() {
                    new ValueNamePair((int)EFMatComparisonDatasetItem.StimType.WholeNumbers, "Whole Numbers"),
                    new ValueNamePair((int)EFMatComparisonDatasetItem.StimType.Fractions, "Fractions"),
                };
        }
    }
}
