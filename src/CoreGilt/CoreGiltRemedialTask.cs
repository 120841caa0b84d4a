using UnityEngine;


namespace CoreGilt {
    public class CoreGiltRemedialTask : CoreGiltTask, TaskPattern.IRemedialTask {
        // can be overridden to customize how to evaluate practice miss
        protected virtual bool FailedPractice() {
            // This always returns false, so this class itself never signals a failed practice.
            return false;
        }

        protected override TaskPattern.ITaskTrialResult EvaluateTrial(TaskPattern.ITaskTrial trial, TaskPattern.ITaskTrialOutput trialOutput) {
            return base.EvaluateTrial(trial, trialOutput);
        }
    }
}
