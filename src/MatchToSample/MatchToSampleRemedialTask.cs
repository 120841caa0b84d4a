/*
 * A remedial variant that scores trials exactly like the base task, with a FailedPractice that
 * always returns false.
 */
using UnityEngine;
using TaskPattern;

namespace MatchToSample
{
    public class MatchToSampleRemedialTask : MatchToSampleTask, IRemedialTask
    {
        protected virtual bool FailedPractice()
        {
            return false;
        }
        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            return base.EvaluateTrial(trial, trialOutput);
        }

    }
}
