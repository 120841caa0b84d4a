/*
 * Counts wrong practice trials and reports failedPractice once the count reaches
 * practiceErrorsForRemedial. For example, with a threshold of 2, two wrong trials give true. The
 * feedback for each trial carries its correctness and a duration of 0.5.
 */
using EFMat;
using UnityEngine;
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiPracticeTask : EFMatCorsiTask, IPracticeTask, IAbortablePracticeTask
    {
        protected int practiceErrors;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            EFMatCorsiTaskTrialResult res = base.EvaluateTrial(trial, trialOutput) as EFMatCorsiTaskTrialResult;

            if ( res.isCorrect == false )
            {
                // Nothing here lowers the count, so it builds up over every trial this task
                // evaluates.
                practiceErrors++;
            }

            Debug.Log( string.Format( "[EFMatCorsiPracticeTask] EvaluateTrial - correct: {0}\n", res.isCorrect ) );

            return res;
        }

        protected int PracticeMissCount()
        {
            return practiceErrors;
        }

        protected virtual bool FailedPractice()
        {
            return PracticeMissCount() >= _taskConfig.practiceErrorsForRemedial;
        }

        public override ITaskOutput TaskOutput()
        {
            return new EFMatTaskOutput()
            {
                failedPractice = FailedPractice()
            };
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            EFMatCorsiFeedbackProperties props = base.CreateTrialFeedbackProperties(trialOutput, trialResult) as EFMatCorsiFeedbackProperties;
            // The base feedback properties are reused when they are of the Corsi type; otherwise a
            // fresh object is created.
            if ( props == null )
            {
                props = new EFMatCorsiFeedbackProperties();
            }
            EFMatCorsiTaskTrialResult res = trialResult as EFMatCorsiTaskTrialResult;
            props.isCorrect = res.isCorrect;
            props.duration = 0.5f;

            return props;
        }
    }
}
