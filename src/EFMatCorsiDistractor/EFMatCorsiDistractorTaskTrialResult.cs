/*
 * Per-trial result of the distractor task, adding timing, a timeout flag and the floored running
 * accuracy after this answer to the base result.
 */
using TaskPattern;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorTaskTrialResult : GeneralTaskTrialResult
    {
        public double presentationTime;
        public double responseTime;

        public bool timedOut;
        public double accuracyAfterAnswer;
        public double firstClickTime;
    }
}
