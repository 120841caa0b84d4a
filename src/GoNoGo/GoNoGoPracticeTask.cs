/*
 * Counts incorrect practice trials and reports whether the practice was failed. Each evaluation
 * defers to the GoNoGo task's scoring, then adds one to the error count when the result is wrong;
 * TaskOutput compares that count with the configured remedial threshold.
 */
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
using TaskPattern;
using EFMat;

namespace GoNoGo
{
    public class GoNoGoPracticeTask : GoNoGoTask, IPracticeTask, IAbortablePracticeTask
    {
        /// <summary>
        /// The amount of errors on the current practice trial.
        /// </summary>
        protected int practiceErrors;

        /// <summary>
        /// Return the result of evaluation.
        /// </summary>
        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var result = base.EvaluateTrial(trial, trialOutput) as GoNoGoTaskTrialResult;
            if (!result.isCorrect)
            {
                // The count grows for the life of the task object; nothing in this class resets it
                // between trials.
                practiceErrors++;
            }

            return result;
        }

        protected int PracticeMissCount()
        {
            return practiceErrors;
        }

        protected virtual bool FailedPractice()
        {
            // Example: with PracticeErrorsForRemedial set to 3, three or more wrong trials mark
            // the practice failed, while two do not.
            return PracticeMissCount() >= _taskConfig.PracticeErrorsForRemedial;
        }



        public override ITaskOutput TaskOutput()
        {
            return new EFMatTaskOutput
            {
                failedPractice = FailedPractice()
            };
        }
    }
}
