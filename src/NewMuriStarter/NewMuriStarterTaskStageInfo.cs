/*
 * Declares the starter task's stage settings for the parameter panel. The attributes on the class
 * give each editable field its key, label and default, and for numbers also its allowed range and
 * unit. Each property then names one of those keys through DisplayInputField. A new setting needs
 * both an attribute and a property with the same key, and a renamed key must change in both
 * places.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ItemSelector;
using NewMuri;
using RALNOFEN.Parameters;

namespace Stimuli {
    /// <summary>
    /// Stage of the starter task: a stimulus and two choices per trial, answered by clicking (or a
    /// key). The timings are in seconds and go to MuriStarterTimingConfig as they are. The item
    /// selector orders each block's generated trials; the difficulty algorithm is given each
    /// trial's result.
    /// </summary>
    [PropertyChoiceTitle("New Muri Starter Task", "NewMuriStarterTask")]
    [PropertyChoiceInfo("New Muri Starter Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "New Muri Starter Task")]
    [BoolDisplay("TaskOnly", "Task Only", false)]
    [BoolDisplay("EnableAssessment", "EnableAssessment", true)]
    [BoolDisplay("EnablePractice", "EnablePractice", true)]
    [BoolDisplay("EnableRemedial", "EnableRemedial", true)]
    [BoolDisplay("TutorialMode", "Tutorial Mode (requires parallel tutorial task)", false)]
    [DoubleFieldDisplay("ITIDuration", "ITI Duration", 0.5, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("StimulusDisplayTime", "Stimulus Display Time", 2.0, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("ResponseTimeOutTime", "Response Timeout Time", 8.0, 0.0, double.MaxValue, "s")]
    [DoubleFieldDisplay("FeedbackDuration", "Feedback Duration", 0.8, 0.0, double.MaxValue, "s")]
    [BoolDisplay("FixedStimDuration", "Fixed Stimulus Duration", false)]
    [DoubleFieldDisplay("EnabledResponseButtonOpacity", "Enabled Response Button Opacity", 1.0, 0.0, 1.0, "")]
    [DoubleFieldDisplay("DisabledResponseButtonOpacity", "Disabled Response Button Opacity", 0.25, 0.0, 1.0, "")]
    [BoolDisplay("UsingKeyboardInputs", "Using Keyboard Inputs", false)]
    [StringFieldDisplay("KeyboardInputs", "Keyboard Inputs", "")]
    [BoolDisplay("UsingKeyboardTextLabels", "Using Keyboard Text Labels", false)]
    public class NewMuriStarterTaskStageInfo : GeneralBatteryStageInfo {
        // This is the type label shown for every stage of this kind, whatever its StageLabel.
        public override string DisplayStageTypeText => "New Muri Starter Task";
        // Both the text and the name follow StageLabel, whose panel default is the task title, so
        // each stage shows whatever label was typed for it.
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;

        // These are the run switches. The panel starts TaskOnly and TutorialMode off and the three
        // block switches on, which matches the true defaults of the enable flags in
        // MuriStarterTaskConfig.
        [DisplayInputField("TaskOnly")] public bool TaskOnly { get; set; }
        [DisplayInputField("EnableAssessment")] public bool EnableAssessment { get; set; }
        [DisplayInputField("EnablePractice")] public bool EnablePractice { get; set; }
        [DisplayInputField("EnableRemedial")] public bool EnableRemedial { get; set; }
        [DisplayInputField("TutorialMode")] public bool TutorialMode { get; set; }

        // Each value is in seconds and at least 0, with defaults of 0.5, 2, 8 and 0.8, the same as
        // the MuriStarterTimingConfig fields. The panel declares them as doubles, but they are
        // held here as floats.
        [DisplayInputField("ITIDuration")] public float ITIDuration { get; set; }
        [DisplayInputField("StimulusDisplayTime")] public float StimulusDisplayTime { get; set; }
        [DisplayInputField("ResponseTimeOutTime")] public float ResponseTimeOutTime { get; set; }
        [DisplayInputField("FeedbackDuration")] public float FeedbackDuration { get; set; }
        // This is off by default in the panel, the same as fixedStimDuration in the timing config.
        [DisplayInputField("FixedStimDuration")] public bool FixedStimDuration { get; set; }

        // This is chosen from MuriFeedbackSettings under its own panel group rather than as a
        // DisplayInputField.
        [PropertyGroupTitle("Feedback Settings", "")]
        [AppendSelection(typeof(MuriFeedbackSettings))]
        public MuriFeedbackSettings FeedbackSettings { get; set; }

        // The opacities run from 0 to 1 and default to 1 and 0.25, the same as the response button
        // opacities in MuriStarterTaskConfig.
        [DisplayInputField("EnabledResponseButtonOpacity")] public float EnabledResponseButtonOpacity { get; set; }
        [DisplayInputField("DisabledResponseButtonOpacity")] public float DisabledResponseButtonOpacity { get; set; }
        // These are the keyboard options, and both switches start off in the panel.
        [DisplayInputField("UsingKeyboardInputs")] public bool UsingKeyboardInputs { get; set; }
        [DisplayInputField("KeyboardInputs")] public string KeyboardInputs { get; set; }
        [DisplayInputField("UsingKeyboardTextLabels")] public bool UsingKeyboardTextLabels { get; set; }

        /// <summary>
        /// Gets each trial's result; the starter's difficulty does not change its trials.
        /// </summary>
        [AppendSelection(
            typeof(FixedDifficultyAlgorithm),
            typeof(SimpleStaircaseDifficultyAlgorithm)
        )]
        public IAdaptiveDifficultyAlgorithm Algorithm { get; set; }

        /// <summary>
        /// Picks the order of each block's five generated trials.
        /// </summary>
        [AppendSelection(
            typeof(InOrderItemSelector),
            typeof(RandomWithoutReplacementItemSelector),
            typeof(RandomWithReplacementItemSelector),
            typeof(ReverseOrderItemSelector)
        )]
        public IItemSelector ItemSelector { get; set; }
    }
}
