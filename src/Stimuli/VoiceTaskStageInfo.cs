using DirectionTask;
using DirectionTask.Input;
using RALNOFEN.Parameters;
using Stimuli.BKBSentences;

namespace Stimuli
{
    /// <summary>
    /// The stage of a voice (sentence) task: the BKB and BUC tasks. Its timings are in seconds and
    /// serve as the task's ISentenceTaskParameters unless a subclass answers them itself. The
    /// listening task reads the rest: the time-out and time between trials (ms), the trial blocks
    /// (a JSON file of the stage's module, named without extension), how many response sets a
    /// block and answers a set give, and how the answer buttons are laid out.
    /// </summary>
    [DoubleFieldDisplay("FeedbackDuration", "Feedback Duration", 1.0, 0.0, 100.0, "s")]
    [DoubleFieldDisplay("InterTrialInterval", "Intertrial Interval", 1.0, 0.0, 100.0, "s")]
    [BoolDisplay("MaskSentences", "Mask Sentences During Playback", false)]
    [BoolDisplay("UseTimeOut", "Enable Time Out", true)]
    [BoolDisplay("EnableTutorial", "EnableTutorial", false)]
    [StringFieldDisplay("TrialBlockJson", "Trial Block Json", "trialBlocks")]
    [EnumDropdownDisplay("Layout", "Layout", (int)Layout.Vertical)]
    [DoubleFieldDisplay("StartRotation", "Start Rotation", 0.0, -360.0, 360.0, "deg")]
    [DoubleFieldDisplay("CircleOffset", "Circle Offset", 0.0, -0.5, 0.5)]
    [DoubleFieldDisplay("SizeOffset", "Size Offset", 0.0, -1.0, 1.0)]
    [DoubleFieldDisplay("ItemRotation", "Item Rotation", 0.0, -360.0, 360.0, "deg")]
    public abstract class VoiceTaskStageInfo : GeneralBatteryStageInfo, IRunnerStageInfo
    {
        [DisplayInputField("FeedbackDuration")]
        public double FeedbackDuration { get; set; }

        [DisplayInputField("InterTrialInterval")]
        public double InterTrialInterval { get; set; }

        [DisplayInputField("MaskSentences")]
        public bool MaskSentences { get; set; }

        [DisplayInputField("UseTimeOut")]
        public bool UseTimeOut { get; set; }

        [AppendSelection(typeof(FixedTimeOutTimeMS), typeof(ControlledTimeOutTimeTimeMS))]
        public ITimeOutTimeMS TimeOutTime { get; set; }

        [AppendSelection(typeof(FixedInterTrialTime), typeof(ControlledInterTrialTime))]
        public IInterTrialsTimeMS TrialIntervalMs { get; set; }

        [DisplayInputField("EnableTutorial")]
        public bool EnableTutorial { get; set; }

        [DisplayInputField("TrialBlockJson")]
        public string TrialBlockJson { get; set; }

        [AppendSelection(typeof(FixedMaxSet))]
        public IMaxSet MaxNumberOfResponseSet { get; set; }

        [AppendSelection(typeof(FixedMaxAnswer), typeof(ControlledMaxAnswer))]
        public IMaxAnswer MaxNumberOfAnswer { get; set; }

        [DisplayInputField("Layout")]
        public Layout Layout { get; set; }

        [DisplayInputField("StartRotation")]
        public double StartRotation { get; set; }

        [DisplayInputField("CircleOffset")]
        public double CircleOffset { get; set; }

        [DisplayInputField("SizeOffset")]
        public double SizeOffset { get; set; }

        [DisplayInputField("ItemRotation")]
        public double ItemRotation { get; set; }

        public override string DisplayName => StageLabel;

        /// <summary>
        /// In the voice runner a word is answered by tapping it on the obstacle, which asks no
        /// direction of its own.
        /// </summary>
        InputMode IRunnerStageInfo.InputMode => InputMode.Tap;

        IStimulusDirection IRunnerStageInfo.StimulusDirection => new NoneStimulusDirection();
    }
}
