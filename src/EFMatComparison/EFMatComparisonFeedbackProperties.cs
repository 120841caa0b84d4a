/*
 * Carries per-trial feedback data, filled by the task after evaluation and read by the task view
 * to update its progress bar.
 */
using TaskPattern;

namespace EFMatComparison
{
    public class EFMatComparisonFeedbackProperties : ITaskTrialFeedbackProperties
    {
        public EFMatComparisonTimingConfig timingConfig;
        public bool useSubmit;
        public float duration;
        public bool isCorrect;
        public int selectedIndex;
        public bool isPractice;
        public bool timedOut;
        public float progress;
    }

}
