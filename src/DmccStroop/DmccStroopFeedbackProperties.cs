/*
 * Holds a trial's feedback data: correctness, timeout flag and timing settings.
 */
using TaskPattern;

namespace DmccStroop
{
    public class DmccStroopFeedbackProperties : ITaskTrialFeedbackProperties
    {
        public bool isCorrect;
        public bool isTimeout;
        public DmccStroopTimingConfig timingConfig;
    }
}
