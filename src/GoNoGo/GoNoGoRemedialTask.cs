/*
 * Runs the remedial round of practice: the first trial waits behind a splash screen until the
 * ready button is pressed, and later trials start at once. It records each trial's number as
 * trials advance and marks every response view config for remedial reset. It keeps the practice
 * error counting inherited from the practice task, but its TaskOutput reports no failed practice.
 */
using Cysharp.Threading.Tasks;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.Utility;
using EFMat;

namespace GoNoGo
{
    public class GoNoGoRemedialTask : GoNoGoPracticeTask, IRemedialTask
    {
        /// <summary>
        /// Stays at 0 until NextTrial first runs, so the very first pretrial is treated as the
        /// first trial.
        /// </summary>
        protected int TrialNumber;

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            var typedCurrentTrial = (GoNoGoTaskTrial)currentTrial;
            TrialNumber = typedCurrentTrial.TrialNumber;
            return base.NextTrial(currentTrial, algorithmValue);
        }

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            return base.EvaluateTrial(trial, trialOutput);
        }

        protected override void DoPretrial(ITaskTrial trial)
        {
            if (IsFirstTrial)
            {
                var elements = (TaskViewPresenter.TaskView as GoNoGoTaskView).GetElements.remedialSplashViewElements;

                elements.container.gameObject.SetActive(true);
                // The base pretrial is deferred until the ready button is pressed; the response
                // view gets its config now, so it is set before the splash closes.
                elements.readyButton.GetComponent<Button>().onClick.AddListener(delegate { ReadyButtonClicked(trial); });

                var trialInfo = _itemConfigurator.CurrentTrial;
                trial.ResponseView()?.SetConfig(NextResponseViewConfig(trialInfo));
            }
            else
            {
                base.DoPretrial(trial);
            }
        }

        protected void ReadyButtonClicked(ITaskTrial trial)
        {
            var elements = (TaskViewPresenter.TaskView as GoNoGoTaskView).GetElements.remedialSplashViewElements;

            elements.container.gameObject.SetActive(false);
            // Clearing the listeners keeps a later press, or a second showing of the splash, from
            // starting the pretrial again.
            elements.readyButton.GetComponent<Button>().onClick.RemoveAllListeners();

            base.DoPretrial(trial);
        }

        protected override GoNoGoTaskResponseViewConfig NextResponseViewConfig(GoNoGoTaskDatasetItem nextItem)
        {
            var config = base.NextResponseViewConfig(nextItem);
            config.ShouldResetForRemedial = true;
            return config;
        }

        protected bool IsFirstTrial => TrialNumber == 0;



        protected virtual bool FailedPractice()
        {
            // TaskOutput in this class reports this value, so the remedial round reports
            // failedPractice as false.
            return false;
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
