/*
 * Built for each trial by the task's CreateTrialFeedbackProperties, which sets every field except
 * timedOut; that field keeps its default of false.
 */
using TaskPattern;

namespace EFMatCongruency
{
    public class EFMatCongruencyFeedbackProperties : ITaskTrialFeedbackProperties
    {
        public EFMatCongruencyTimingConfig timingConfig;
        public float duration;
        public bool isCorrect;
        public int selectedIndex;
        public bool isPractice;
        public bool timedOut;
    }
}
