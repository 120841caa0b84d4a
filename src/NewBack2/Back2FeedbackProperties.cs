/*
 * One Back2 trial's outcome, correct or timed out, and timing for feedback.
 */
using TaskPattern;

namespace NewBack2
{
    public class Back2FeedbackProperties : ITaskTrialFeedbackProperties
    {
        public bool isCorrect;
        public bool isTimeout;
        public Back2TimingConfig timingConfig;
    }
}
