/*
 * Carries a trial's correctness, its timeout flag and its timing config to the feedback step.
 */
using TaskPattern;

namespace Chegss
{

    public class ChegssFeedbackProperties : ITaskTrialFeedbackProperties
    {
        public bool isCorrect;
        public bool isTimeout;
        public ChegssTimingConfig timingConfig;
    }
}
