/*
 * Remedial variant of MuriMultiTask that logs "Remedial" before each base evaluation. It is
 * declared as a practice task, and its FailedPractice returns false.
 */
using TaskPattern;
using UnityEngine;

namespace NewMuriMulti
{
    public class MuriMultiRemedial2Task : MuriMultiTask, IPracticeTask, IAbortablePracticeTask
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
