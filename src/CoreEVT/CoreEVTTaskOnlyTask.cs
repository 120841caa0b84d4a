/*
 * Task variant marked as a practice task; its trial scoring passes straight through to the base
 * task with nothing added.
 */
using CoreSequence;
using TaskPattern;

namespace CoreEVT
{
    public class CoreEVTTaskOnlyTask : CoreEVTTask, IPracticeTask
    {
        protected int practiceErrors = 0;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var result = (base.EvaluateTrial(trial, trialOutput));

            return result;
        }
    }
}
