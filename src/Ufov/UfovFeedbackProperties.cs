/*
 * Carries one trial's outcome, selections, progress and timing to the feedback display.
 */
using TaskPattern;

namespace Ufov
{
    public class UfovFeedbackProperties : ITaskTrialFeedbackProperties
    {
        public UfovTimingConfig timingConfig;
        public bool isCorrect;
        public bool isTimeout;
        public float progress;
        public int selectedFocus;
        public bool isFocusCorrect;
        public int selectTarget;
        public bool isTargetCorrect;
    }
}
