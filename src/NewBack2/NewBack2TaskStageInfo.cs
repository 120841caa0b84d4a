/*
 * Describes the Back2 stage for the battery editor: the class attributes declare each editable
 * field with its label, default and, for numbers, range and unit, and each property below is tied
 * to one of them through the key in its DisplayInputField. The property types differ from the
 * attribute kinds in places, such as float timings declared as doubles.
 */
using NewMuri;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// Stage of the 2-back task: each trial shows a picture, answered with one of two buttons (or
    /// keys). Timings are in seconds and go to Back2TimingConfig as they are; trial lists are
    /// comma-separated indices of the dataset's trials.
    /// </summary>
    [PropertyChoiceTitle("New Back2 Task", "NewBack2Task")]
    [PropertyChoiceInfo("New Back2 Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "New Back2 Task")]
    [StringFieldDisplay("DatasetId", "Dataset Id", "default")]
    [StringFieldDisplay("TrialJsonFile", "Trial Json File", "")]
    [BoolDisplay("TaskOnly", "Task Only", false)]
    [BoolDisplay("EnableAssessment", "EnableAssessment", true)]
    [BoolDisplay("EnableTutorial", "EnableTutorial", true)]
    [BoolDisplay("EnablePractice", "EnablePractice", true)]
    [BoolDisplay("EnableRemedial", "EnableRemedial", true)]
    [BoolDisplay("TutorialMode", "Tutorial Mode (requires parallel tutorial task)", false)]
    [DoubleFieldDisplay("ITIDuration", "ITI Duration", 1.0, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("StimulusDisplayTime", "Stimulus Display Time", 2.0, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("ResponseTimeOutTime", "Response Timeout Time", 8.0, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("FeedbackDuration", "Feedback Duration", 0.5, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("NoResponseRequiredTimeoutTime", "No Response Required Timeout Time", 2.0, 0.0, double.MaxValue, "s")]
    [BoolDisplay("FixedStimDuration", "Fixed Stimulus Duration", true)]
    [StringFieldDisplay("Trials", "Trials", "")]
    [StringFieldDisplay("PracticeTrials", "Practice Trials", "")]
    [DoubleFieldDisplay("EnabledResponseButtonOpacity", "Enabled Response Button Opacity", 1.0, 0.0, 1.0, "")]
    [DoubleFieldDisplay("DisabledResponseButtonOpacity", "Disabled Response Button Opacity", 0.25, 0.0, 1.0, "")]
    [BoolDisplay("UsingKeyboardInputs", "Using Keyboard Inputs", false)]
    [StringFieldDisplay("KeyboardInputs", "Keyboard Inputs", "")]
    [BoolDisplay("UsingKeyboardTextLabels", "Using Keyboard Text Labels", false)]
    [IntFieldDisplay("StimulusVerticalOffset", "Stimulus Vertical Offset", 0)]
    [DoubleFieldDisplay("StimulusScale", "Stimulus Scale", 1.0, 0.0, double.MaxValue, "")]
    public class NewBack2TaskStageInfo : GeneralBatteryStageInfo
    {
        // Both the list text and the name come from StageLabel, whose default is "New Back2 Task".
        public override string DisplayStageTypeText => "New Back2 Task";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;

        // Defaults to "default"; the trial file name starts empty.
        [DisplayInputField("DatasetId")] public string DatasetId { get; set; }
        [DisplayInputField("TrialJsonFile")] public string TrialJsonFile { get; set; }
        // Task-only defaults to false; assessment, tutorial, practice and remedial default to
        // true, and tutorial mode to false.
        [DisplayInputField("TaskOnly")] public bool TaskOnly { get; set; }
        [DisplayInputField("EnableAssessment")] public bool EnableAssessment { get; set; }
        [DisplayInputField("EnableTutorial")] public bool EnableTutorial { get; set; }
        [DisplayInputField("EnablePractice")] public bool EnablePractice { get; set; }
        [DisplayInputField("EnableRemedial")] public bool EnableRemedial { get; set; }
        [DisplayInputField("TutorialMode")] public bool TutorialMode { get; set; }

        // Timings default to 1 s between trials, 2 s of stimulus, 8 s to answer, 0.5 s of feedback
        // and 2 s when no answer is expected; each accepts any value from 0 up.
        [DisplayInputField("ITIDuration")] public float ITIDuration { get; set; }
        [DisplayInputField("StimulusDisplayTime")] public float StimulusDisplayTime { get; set; }
        [DisplayInputField("ResponseTimeOutTime")] public float ResponseTimeOutTime { get; set; }
        [DisplayInputField("FeedbackDuration")] public float FeedbackDuration { get; set; }
        [DisplayInputField("NoResponseRequiredTimeoutTime")] public float NoResponseRequiredTimeoutTime { get; set; }
        // Fixed stimulus duration defaults to true.
        [DisplayInputField("FixedStimDuration")] public bool FixedStimDuration { get; set; }
        // Both trial lists default to empty.
        [DisplayInputField("Trials")] public string Trials { get; set; }
        [DisplayInputField("PracticeTrials")] public string PracticeTrials { get; set; }

        // Feedback settings show as their own titled group, with a choice appended from
        // MuriFeedbackSettings.
        [PropertyGroupTitle("Feedback Settings", "")]
        [AppendSelection(typeof(MuriFeedbackSettings))]
        public MuriFeedbackSettings FeedbackSettings { get; set; }

        // Opacities are limited to 0 through 1, defaulting to 1.0 for enabled buttons and 0.25 for
        // disabled ones.
        [DisplayInputField("EnabledResponseButtonOpacity")] public double EnabledResponseButtonOpacity { get; set; }
        [DisplayInputField("DisabledResponseButtonOpacity")] public double DisabledResponseButtonOpacity { get; set; }
        // Keyboard input and key labels are both off by default, and the key list starts empty.
        [DisplayInputField("UsingKeyboardInputs")] public bool UsingKeyboardInputs { get; set; }
        [DisplayInputField("KeyboardInputs")] public string KeyboardInputs { get; set; }
        [DisplayInputField("UsingKeyboardTextLabels")] public bool UsingKeyboardTextLabels { get; set; }
        // The offset is a whole number with default 0 and no unit, while the scale defaults to 1.0
        // with no upper limit.
        [DisplayInputField("StimulusVerticalOffset")] public int StimulusVerticalOffset { get; set; }
        [DisplayInputField("StimulusScale")] public double StimulusScale { get; set; }
    }
}
