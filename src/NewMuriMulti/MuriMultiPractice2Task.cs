/*
 * Practice variant of MuriMultiTask that adds one to practiceErrors for every evaluated trial,
 * whatever its result. Its task output carries failedPractice from a zero threshold.
 */
using EFMat;
using TaskPattern;
using UnityEngine;

namespace NewMuriMulti
{
    public class MuriMultiPractice2Task : MuriMultiTask, IPracticeTask, IAbortablePracticeTask
    {
        protected int practiceErrors;
        
        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var result = base.EvaluateTrial(trial, trialOutput) as MuriMultiTaskTrialResult;
            Debug.Log("Practice");

            // Incremented unconditionally; result.isCorrect is not checked here.
            practiceErrors++;
            return result;
        }

        protected int PracticeMissCount()
        {
            return practiceErrors;
        }

        protected virtual bool FailedPractice()
        {
            // With a threshold of zero, any count meets it, including zero.
            return PracticeMissCount() >= 0;
        }
        
        public override ITaskOutput TaskOutput()
        {
            return new EFMatTaskOutput {failedPractice = FailedPractice()};
        }
    }
}
