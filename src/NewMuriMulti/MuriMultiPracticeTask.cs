/*
 * Practice variant of MuriMultiTask that counts incorrect trials. Its task output reports a failed
 * practice once that count reaches the task config's practiceErrorsForRemedial.
 */
using EFMat;
using TaskPattern;
using UnityEngine;

namespace NewMuriMulti
{
    public class MuriMultiPracticeTask : MuriMultiTask, TaskPattern.IPracticeTask, TaskPattern.IAbortablePracticeTask
    {
        protected int practiceErrors;
        
        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var result = base.EvaluateTrial(trial, trialOutput) as MuriMultiTaskTrialResult;
            Debug.Log("Practice");

            // Only results with isCorrect false add to the count.
            if (!result.isCorrect) practiceErrors++;
            return result;
        }

        protected int PracticeMissCount()
        {
            return practiceErrors;
        }

        protected virtual bool FailedPractice()
        {
            // With practiceErrorsForRemedial set to 2, one miss passes and two misses fail.
            return PracticeMissCount() >= _taskConfig.practiceErrorsForRemedial;
        }
        
        public override ITaskOutput TaskOutput()
        {
            return new EFMatTaskOutput {failedPractice = FailedPractice()};
        }
    }
}
