/*
 * Practice variant of the task that counts incorrect trials and reports the practice as failed in
 * its task output.
 */
using RALNOFEN.Audio;
using RALNOFEN.UI.Panels;
using RALNOFEN.Utility;
using JALVOTIA.Core;
using UnityEngine;
using UnityEngine.Events;

namespace CoreGilt {
    public class CoreGiltPracticeTask : CoreGiltTask, TaskPattern.IPracticeTask, TaskPattern.IAbortablePracticeTask {
        protected int practiceErrors = 0;

        protected override TaskPattern.ITaskTrialResult EvaluateTrial(TaskPattern.ITaskTrial trial, TaskPattern.ITaskTrialOutput trialOutput) {
            CoreGiltTaskTrialResult trialResult = base.EvaluateTrial(trial, trialOutput) as CoreGiltTaskTrialResult;

            // Any result that is not marked correct adds to the count, whatever else the result
            // holds.
            if (!trialResult.isCorrect) {
                practiceErrors++;
            }

            return trialResult;
        }


        protected int PracticeMissCount() {
            return practiceErrors;
        }

        // can be overridden to customize how to evaluate practice miss
        protected virtual bool FailedPractice() {
            // With the default rule, a single error fails the practice; for example, 0 errors
            // gives false and 1 gives true.
            return PracticeMissCount() >= 1;
        }

        /// <summary>
        /// Builds a new output on each call, so failedPractice reflects the errors counted up to
        /// that call.
        /// </summary>
        public override TaskPattern.ITaskOutput TaskOutput() {
            return new EFMat.EFMatTaskOutput {
                failedPractice = FailedPractice()
            };
        }
    }
}
