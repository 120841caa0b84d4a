/*
 * A task variant marked as a practice task that evaluates trials exactly as the base task does.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using TaskPattern;

namespace MatchToSample
{
    public class MatchToSampleTaskOnlyTask : MatchToSampleTask, IPracticeTask
    {

        protected int practiceErrors = 0;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            return base.EvaluateTrial(trial, trialOutput);
        }
    }
}
