/*
 * Practice version of the flanker task that counts wrong answers and reports in its task output
 * whether that count reached the configured remedial threshold.
 */
using System;

using Cysharp.Threading.Tasks;
using JsonConfig;
using KAUI;
using LeafShared;
using TaskPattern;
using UnityEngine;
using UnityEngine.Events;

using Random = System.Random;

namespace EFMatFlanker
{
    // A practice task
    public class EFMatFlankerPracticeTask : EFMatFlankerTask, IPracticeTask, IAbortablePracticeTask
    {
        #region Internal
        #endregion
        #region TaskPattern.TrialTask
        protected int practiceErrors = 0;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var result = base.EvaluateTrial(trial, trialOutput) as EFMatFlankerTaskTrialResult;

            // The base result marks timeouts as not correct, so a missed response also counts as a
            // practice error.
            if (!result.isCorrect)
            {
                practiceErrors++;
            }

            return result;
        }

        #endregion

        #region TaskPattern.PracticeTask
        protected int PracticeMissCount()
        {
            return practiceErrors;
        }

        #endregion

        #region ITask
        protected virtual bool FailedPractice()
        {
            // The threshold is inclusive: with practiceErrorsForRemedial = 3, the third error
            // already fails practice.
            return PracticeMissCount() >= _taskConfig.practiceErrorsForRemedial;
        }

        public override ITaskOutput TaskOutput()
        {
            // A new output is built on each call, and only failedPractice is set here.
            EFMat.EFMatTaskOutput output = new EFMat.EFMatTaskOutput();

            output.failedPractice = FailedPractice();

            return output;
        }
        #endregion
    }
}
