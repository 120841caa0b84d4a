/*
 * Holds the settings of one multi task stage. The class attributes declare each editable field
 * with its key, label, default and bounds, and each property below refers to one of them by the
 * same key in its DisplayInputField attribute. The feedback settings sit apart from these, under a
 * group title of their own.
 */
using NewMuri;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// Stage of the multi task: two tutorial/practice/remedial sets before the assessment. Trial
    /// lists are comma-separated trial indices of the dataset (empty means all trials, in file
    /// order); the ITI is in seconds.
    /// </summary>
    [PropertyChoiceTitle("New Muri Multi Task", "NewMuriMultiTask")]
    [PropertyChoiceInfo("New Muri Multi Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "New Muri Multi Task")]
    [StringFieldDisplay("DatasetId", "Dataset Id", "default")]
    [StringFieldDisplay("TrialJsonFile", "Trial Json File", "")]
    [BoolDisplay("TaskOnly", "Task Only", false)]
    [BoolDisplay("EnableAssessment", "EnableAssessment", true)]
    [BoolDisplay("EnableTutorial", "EnableTutorial", true)]
    [BoolDisplay("EnablePractice", "EnablePractice", true)]
    [BoolDisplay("EnableRemedial", "EnableRemedial", true)]
    [BoolDisplay("EnableTutorial2", "EnableTutorial2", true)]
    [BoolDisplay("EnablePractice2", "EnablePractice2", true)]
    [BoolDisplay("EnableRemedial2", "EnableRemedial2", true)]
    [BoolDisplay("TutorialMode", "Tutorial Mode (requires parallel tutorial task)", false)]
    [DoubleFieldDisplay("ITIDuration", "ITI Duration", 1.3, 0.0, double.MaxValue, "s")]
    [StringFieldDisplay("Trials", "Trials", "")]
    [StringFieldDisplay("PracticeTrials", "Practice Trials", "")]
    [StringFieldDisplay("PracticeTrials2", "Practice Trials 2", "")]
    [IntFieldDisplay("PracticeErrorsForRemedial", "Practice Errors For Remedial", 1, 0)]
    public class NewMuriMultiTaskStageInfo : GeneralBatteryStageInfo
    {
        /// <summary>
        /// The type text stays fixed, while the display text and the display name both follow
        /// StageLabel, whose default is "New Muri Multi Task".
        /// </summary>
        public override string DisplayStageTypeText => "New Muri Multi Task";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;

        /// <summary>
        /// From the attributes, the dataset id defaults to "default" and the trial JSON file name
        /// to an empty string.
        /// </summary>
        [DisplayInputField("DatasetId")] public string DatasetId { get; set; }
        [DisplayInputField("TrialJsonFile")] public string TrialJsonFile { get; set; }
        [DisplayInputField("TaskOnly")] public bool TaskOnly { get; set; }
        /// <summary>
        /// Every Enable flag defaults to true, and TaskOnly and TutorialMode default to false, so a
        /// new stage starts with all seven sets enabled.
        /// </summary>
        [DisplayInputField("EnableAssessment")] public bool EnableAssessment { get; set; }
        [DisplayInputField("EnableTutorial")] public bool EnableTutorial { get; set; }
        [DisplayInputField("EnablePractice")] public bool EnablePractice { get; set; }
        [DisplayInputField("EnableRemedial")] public bool EnableRemedial { get; set; }
        [DisplayInputField("EnableTutorial2")] public bool EnableTutorial2 { get; set; }
        [DisplayInputField("EnablePractice2")] public bool EnablePractice2 { get; set; }
        [DisplayInputField("EnableRemedial2")] public bool EnableRemedial2 { get; set; }
        [DisplayInputField("TutorialMode")] public bool TutorialMode { get; set; }

        /// <summary>
        /// Defaults to 1.3 seconds, with a lower bound of 0 and an upper bound of double.MaxValue.
        /// </summary>
        [DisplayInputField("ITIDuration")] public float ITIDuration { get; set; }
        /// <summary>
        /// All three lists default to empty, which means every trial of the dataset, in file order.
        /// </summary>
        [DisplayInputField("Trials")] public string Trials { get; set; }
        [DisplayInputField("PracticeTrials")] public string PracticeTrials { get; set; }
        [DisplayInputField("PracticeTrials2")] public string PracticeTrials2 { get; set; }
        /// <summary>
        /// Defaults to 1 and has a lower bound of 0.
        /// </summary>
        [DisplayInputField("PracticeErrorsForRemedial")] public int PracticeErrorsForRemedial { get; set; }

        /// <summary>
        /// Shown under its own "Feedback Settings" group, with MuriFeedbackSettings named in
        /// AppendSelection.
        /// </summary>
        [PropertyGroupTitle("Feedback Settings", "")]
        [AppendSelection(typeof(MuriFeedbackSettings))]
        public MuriFeedbackSettings FeedbackSettings { get; set; }
    }
}
