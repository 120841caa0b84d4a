/*
 * Remedial variant of MuriMultiTask, declared through IRemedialTask, that logs "Remedial" before
 * each base evaluation. Its FailedPractice returns false.
 */
using TaskPattern;
using UnityEngine;

namespace NewMuriMulti
{
    public class MuriMultiRemedialTask : MuriMultiTask, TaskPattern.IRemedialTask, TaskPattern.IAbortablePracticeTask
    {
        protected virtual bool FailedPractice()
        {
            return false;
        }
        
        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            UnityEngine.Debug.Log("Remedial");
            return base.EvaluateTrial(trial, trialOutput);
        }
    }
}
