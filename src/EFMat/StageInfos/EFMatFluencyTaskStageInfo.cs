/*
 * Declares the fluency stage's editable settings with the same pairing as the other stages: one
 * class-level display attribute per field and a DisplayInputField on its property carrying the
 * same name. Unlike the other stages, it uses a single TaskOnly bool rather than a TaskOnlyType
 * dropdown and has one EnableAssessment flag. It adds number-set sampling fields and a feedback
 * settings group whose only selectable type is MuriFeedbackSettings.
 */
using EFMatFluency;
using NewMuri;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// Settings of the EFMat math fluency stage, which EFMatFluencyTaskModePanel copies into the
    /// task's config. Durations are in seconds; AssessmentTime is the length of the timed
    /// assessment. Dataset picks the facts the assessment asks; NumberSet 1 or 2 takes half of each
    /// operation's facts.
    /// </summary>
    [PropertyChoiceTitle("EFMat Fluency Task", "EFMatFluencyTask")]
    [PropertyChoiceInfo("The EFMat Math Fluency Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", initialValue: "EFMat Fluency Task")]
    [BoolDisplay("TaskOnly", "Task Only", initialValue: false)]
    [BoolDisplay("EnableNewTutorial", "Enable New Tutorial", initialValue: false)]
    [BoolDisplay("EnableTutorial", "Enable Tutorial", initialValue: true)]
    [BoolDisplay("EnablePractice", "Enable Practice", initialValue: true)]
    [BoolDisplay("EnableRemedial", "Enable Remedial", initialValue: true)]
    [BoolDisplay("EnableAssessment", "Enable Assessment", initialValue: true)]
    [IntFieldDisplay("PracticeErrorsForRemedial", "Practice Errors For Remedial", initialValue: 1, minValue: 0, maxValue: 50)]
    [EnumDropdownDisplay("Dataset", "Dataset", EFMatFluencyTaskConfig.FluencyDatasetList.Mixed)]
    [IntFieldDisplay("NumberSet", "Number Set", initialValue: 0, minValue: 0, maxValue: 2)]
    [IntFieldDisplay("BlockSampleCountPerNumberSet", "Block Sample Count Per Number Set", initialValue: 1, minValue: 1, maxValue: 50)]
    [BoolDisplay("RandomSetFirst", "Random Set First", initialValue: true)]
    [DoubleFieldDisplay("DurationPerSet", "Duration Per Set", initialValue: 10.0, minValue: 0, valueDesignation: "s")]
    [BoolDisplay("ShowTimer", "Show Timer", initialValue: true)]
    [DoubleFieldDisplay("AssessmentTime", "Assessment Time", initialValue: 180.0, minValue: 0, valueDesignation: "s")]
    [DoubleFieldDisplay("ResponseTime", "Response Time", initialValue: 15.0, minValue: 0, valueDesignation: "s")]
    [DoubleFieldDisplay("FeedbackTime", "Feedback Time", initialValue: 1.0, minValue: 0, valueDesignation: "s")]
    [DoubleFieldDisplay("ITITime", "ITI Time", initialValue: 0.5, minValue: 0, valueDesignation: "s")]
    public class EFMatFluencyTaskStageInfo : GeneralBatteryStageInfo
    {
        // TaskOnly starts false. Every phase flag below starts true except EnableNewTutorial.
        [DisplayInputField("TaskOnly")]
        public bool TaskOnly { get; set; }
        [DisplayInputField("EnableNewTutorial")]
        public bool EnableNewTutorial { get; set; }
        [DisplayInputField("EnableTutorial")]
        public bool EnableTutorial { get; set; }
        [DisplayInputField("EnablePractice")]
        public bool EnablePractice { get; set; }
        [DisplayInputField("EnableRemedial")]
        public bool EnableRemedial { get; set; }
        [DisplayInputField("EnableAssessment")]
        public bool EnableAssessment { get; set; }
        // Practice error count tied to remedial, range 0 to 50, starting at 1 as in the other
        // stages.
        [DisplayInputField("PracticeErrorsForRemedial")]
        public int PracticeErrorsForRemedial { get; set; }

        // Starts at Mixed. Its dropdown attribute names no list method, unlike the stimulus type
        // dropdowns of the flanker and rule switch stages.
        [DisplayInputField("Dataset")]
        public EFMatFluencyTaskConfig.FluencyDatasetList Dataset { get; set; }
        // Display range 0 to 2, starting at 0. The start value is therefore not one of the two
        // half sets, 1 or 2.
        [DisplayInputField("NumberSet")]
        public int NumberSet { get; set; }
        // Minimum and start are both 1, so at least one sample per number set can be entered.
        [DisplayInputField("BlockSampleCountPerNumberSet")]
        public int BlockSampleCountPerNumberSet { get; set; }
        [DisplayInputField("RandomSetFirst")]
        public bool RandomSetFirst { get; set; }
        // Seconds per set, starting at 10.0, against an assessment time that starts at 180.0
        // seconds.
        [DisplayInputField("DurationPerSet")]
        public double DurationPerSet { get; set; }

        [DisplayInputField("ShowTimer")]
        public bool ShowTimer { get; set; }
        [DisplayInputField("AssessmentTime")]
        public double AssessmentTime { get; set; }
        [DisplayInputField("ResponseTime")]
        public double ResponseTime { get; set; }
        [DisplayInputField("FeedbackTime")]
        public double FeedbackTime { get; set; }
        [DisplayInputField("ITITime")]
        public double ITITime { get; set; }

        // Shown under its own Feedback Settings group, with MuriFeedbackSettings as the one
        // selectable type.
        [PropertyGroupTitle("Feedback Settings"), AppendSelection(typeof(MuriFeedbackSettings))]
        public MuriFeedbackSettings FeedbackSettings { get; set; }

        // Fixed text that matches the PropertyChoiceTitle name and the StageLabel start value.
        public override string DisplayStageTypeText
        {
            get
            {
                return "EFMat Fluency Task";
            }
        }

        // DisplayText and DisplayName both return the inherited StageLabel.
        public override string DisplayText
        {
            get { return StageLabel; }
        }

        public override string DisplayName
        {
            get { return StageLabel; }
        }
    }
}
