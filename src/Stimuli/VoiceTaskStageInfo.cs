using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// The stage of a voice (sentence) task: the BKB and BUC tasks. Its timings are in seconds and
    /// serve as the task's ISentenceTaskParameters unless a subclass answers them itself.
    /// </summary>
    [DoubleFieldDisplay("FeedbackDuration", "Feedback Duration", 1.0, 0.0, 100.0, "s")]
    [DoubleFieldDisplay("InterTrialInterval", "Intertrial Interval", 1.0, 0.0, 100.0, "s")]
    [BoolDisplay("MaskSentences", "Mask Sentences During Playback", false)]
    public abstract class VoiceTaskStageInfo : GeneralBatteryStageInfo
    {
        [DisplayInputField("FeedbackDuration")]
        public double FeedbackDuration { get; set; }

        [DisplayInputField("InterTrialInterval")]
        public double InterTrialInterval { get; set; }

        [DisplayInputField("MaskSentences")]
        public bool MaskSentences { get; set; }

        public override string DisplayName => StageLabel;
    }
}
