/*
 * Feedback data for a trial: a duration and a correctness flag.
 */
using TaskPattern;

namespace EFMatCancellation
{
    public class EFMatCancellationFeedbackProperties : ITaskTrialFeedbackProperties
    {
        public float duration;
        public bool isCorrect;
    }
}
