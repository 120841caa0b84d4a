/*
 * Counts errors during practice. Each trial scored as incorrect raises practiceErrors, and the
 * task output reports a failed practice once that count is above zero.
 */
using CoreSequence;
using EFMat;
using TaskPattern;

namespace CoreEVT
{
    public class CoreEVTPracticeTask : CoreEVTTask, IPracticeTask, IAbortablePracticeTask
    {
        protected int practiceErrors = 0;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            // The explicit cast needs the base scoring to return a CoreEVTTaskTrialResult; any
            // other type throws InvalidCastException.
            var result = (CoreEVTTaskTrialResult)(base.EvaluateTrial(trial, trialOutput));

            if (!result.isCorrect)
            {
                // Count an error.
                practiceErrors++;
            }

            return result;
        }

        protected int PracticeMissCount()
        {
            return practiceErrors;
        }

        protected virtual bool FailedPractice()
        {
            // One error is enough to fail. Subclasses can override this to use a looser rule.
            return PracticeMissCount() > 0;
        }

        public override ITaskOutput TaskOutput()
        {
            return new EFMatTaskOutput()
            {
                failedPractice = FailedPractice(),
            };
        }
    }
}
