/*
 * Runs a remedial practice round. It behaves as the practice task, but holds the first trial
 * behind a splash screen until the ready button is pressed, and flags every response view for a
 * remedial reset. NextTrial records the number of the trial being left, so that DoPretrial can
 * tell whether the run is at its start.
 */
namespace GoNoGo
{
    using TaskPattern;
    using UnityEngine;
    using UnityEngine.UI;
    using _Tasks._EFMat.Shared.GTP;

    public class GoNoGoSimpleRTRemedialTask : GoNoGoSimpleRTPracticeTask, IRemedialTask
    {
        protected int TrialNumber;
        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            var trial = (GoNoGoTaskTrial)currentTrial;
            // Read before base.NextTrial, which may increment the number, so this holds the number
            // of the trial just finished.
            TrialNumber = trial.TrialNumber;

            return base.NextTrial(currentTrial, algorithmValue);
        }

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            return base.EvaluateTrial(trial, trialOutput);
        }

        /// <summary>
        /// Configures the response view configuration for the next item.
        /// </summary>
        /// <param name="nextItem">The next item to configure the response view for.</param>
        /// 
        /// <returns>The response view configuration for the next item.</returns>
        protected override  GoNoGoTaskResponseViewConfig NextResponseViewConfig(GoNoGoTaskDatasetItem nextItem)
        {
            GoNoGoTaskResponseViewConfig ret = base.NextResponseViewConfig(nextItem);
            // Set on every item of this task, on top of the simple RT view configuration.
            ret.ShouldResetForRemedial = true;

            return ret;
        }

        protected override void DoPretrial(ITaskTrial trial)
        {
            if (IsFirstTrial)
            {
                // On the first trial the normal pretrial is held back: the splash is shown, and
                // the trial goes on only through ReadyButtonClicked.
                var splashView = (TaskViewPresenter.TaskView as GoNoGoTaskView).GetElements.remedialSplashViewElements;
                splashView.container.gameObject.SetActive(true);

                splashView.readyButton.GetComponent<Button>().onClick.AddListener(() => ReadyButtonClicked(trial));
            }
            else
            {
                base.DoPretrial(trial);
            }
        }

        protected void ReadyButtonClicked(ITaskTrial trial)
        {
            var splashView = (TaskViewPresenter.TaskView as GoNoGoTaskView).GetElements.remedialSplashViewElements;
            splashView.container.gameObject.SetActive(false);

            // Listeners are removed so that a later splash does not run this handler again with an
            // earlier trial.
            splashView.readyButton.GetComponent<Button>().onClick.RemoveAllListeners();

            base.DoPretrial(trial);
        }

        /// <summary>
        /// Also true before NextTrial has ever run, since the field starts at 0.
        /// </summary>
        protected bool IsFirstTrial => TrialNumber == 0;
    }
}
