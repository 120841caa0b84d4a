using System.Collections.Generic;
using TaskPattern;

namespace CoreSpan
{
    /// <summary>
    /// Durations in seconds: each letter or number is shown for encodeTime with isiTime between
    /// them; feedback squares stay feedbackLingerDuration and the feedback ends after feedbackTime;
    /// a timed-out response waits timedoutFeedbackTime; the answer is awaited up to
    /// responseTimeoutTime.
    /// </summary>
    public class CoreSpanTimingConfig : GeneralTaskTimingConfig
    {
        public float responseTimeoutTime = 600f;
        public float encodeTime = 2f;
        public float isiTime = 1f;
        public float feedbackTime = 2f;
        public float feedbackLingerDuration = 1f;
        public float timedoutFeedbackTime = 1f;
    }

    /// <summary>One shown item of a span trial: its letter or number and its place in the order shown.</summary>
    public class CoreSpanItemConfig
    {
        public string configuredLetterNumberString;
        /// <summary>0 for the first item shown; -1 when the item is not shown.</summary>
        public int presentOrder = -1;
    }

    /// <summary>The items of one trial, in the order they were configured.</summary>
    public class CoreSpanDatasetTrialItemsSetConfig
    {
        public List<CoreSpanItemConfig> itemConfigs = new List<CoreSpanItemConfig>();
    }

    /// <summary>What a trial's feedback shows: correct or not, or a timeout.</summary>
    public class CoreSpanFeedbackProperties : ITaskTrialFeedbackProperties
    {
        public bool isCorrect;
        public bool isTimeout;
        public CoreSpanTimingConfig timingConfig;
    }

    /// <summary>An entry of a CoreSpanStimulusSet.</summary>
    public interface ICoreSpanStimulusSetItem
    {
    }

    /// <summary>
    /// A presentation of a sequence of items that can pause after an item and be resumed.
    /// </summary>
    public interface IResumablePresentationSequence
    {
        void ResumePresentSequence();
    }

    /// <summary>
    /// Told after each item of a sequence is presented; it resumes the sequence (at once or later).
    /// </summary>
    public interface IStimulusSequenceDelegate
    {
        void PresentedSequenceItem(IResumablePresentationSequence sender);
    }

    /// <summary>
    /// The stimulus side a span response view works with: it can take the stimulus off the screen
    /// and tells when it was shown.
    /// </summary>
    public interface ICoreSpanResponseViewDelegate
    {
        void TurnOffStim();
        double GetStimPresentTime();
    }

    /// <summary>
    /// Where a span trial's answer comes from: the typed numbers then letters, the sequence that
    /// was shown, and when the response started and was submitted.
    /// </summary>
    public interface ICoreSpanResponseSource
    {
        double ResponseStartTime { get; }
        double ResponseSubmitTime { get; }
        string GetResponse();
        string GetSequence();
    }
}
