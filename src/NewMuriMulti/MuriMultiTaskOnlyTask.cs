/*
 * Plain task variant that evaluates every trial through MuriMultiTask unchanged.
 */
using TaskPattern;
using UnityEngine;

namespace NewMuriMulti
{
    public class MuriMultiTaskOnlyTask : MuriMultiTask
    {
        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            return base.EvaluateTrial(trial, trialOutput);
        }
    }
}
