/*
 * Remedial variant: it scores trials exactly as the base task does, and its FailedPractice always
 * returns false.
 */
using CoreSequence;
using TaskPattern;

namespace CoreEVT
{
    public class CoreEVTRemedialTask : CoreEVTTask, IRemedialTask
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
