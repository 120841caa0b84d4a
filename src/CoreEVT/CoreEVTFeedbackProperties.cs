/*
 * Carries a trial's correctness, timeout flag and timing settings to the feedback step.
 */
using TaskPattern;

namespace CoreEVT
{
    public class CoreEVTFeedbackProperties : ITaskTrialFeedbackProperties
    {
        public bool isCorrect;
        public bool isTimeout;
        public CoreEVTTimingConfig timingConfig;
    }
}
