/*
 * A practice task that counts incorrect trials while scoring them as the base task does. It
 * reports failure through failedPractice in its task output.
 */
using UnityEngine;
using TaskPattern;

namespace MatchToSample
{
    public class MatchToSamplePracticeTask : MatchToSampleTask, IPracticeTask, IAbortablePracticeTask
    {
        protected int practiceErrors = 0;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            // A hard cast, so a base result of another type throws here.
            var result = (MatchToSampleTaskTrialResult)base.EvaluateTrial(trial, trialOutput);
            if (!result.isCorrect)
            {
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
            // The threshold is one: zero errors passes and a single incorrect trial fails the
            // practice.
            return PracticeMissCount() >= 1;
        }

        public override ITaskOutput TaskOutput()
        {
            return new EFMat.EFMatTaskOutput
            {
                failedPractice = FailedPractice()
            };
        }
    }
}
