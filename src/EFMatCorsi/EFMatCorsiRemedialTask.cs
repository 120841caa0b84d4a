/*
 * Runs the Corsi practice again as a remedial task that never reports a failed practice. Before
 * the first trial it shows a splash and waits for the ready button; later trials start directly
 * through the base pretrial.
 */
using EFMat;
using TaskPattern;
using TaskViewPresenter;
using UnityEngine;
using UnityEngine.UI;
using VTTask;

namespace EFMatCorsi
{
    public class EFMatCorsiRemedialTask : EFMatCorsiPracticeTask, IRemedialTask
    {
        protected override bool FailedPractice()
        {
            return false;
        }

        protected override void DoPretrial(ITaskTrial trial)
        {
            if ( IsFirstTrial )
            {
                EFMatRemedialSplashViewElements elements = (this.TaskViewPresenter.TaskView as EFMatCorsiTaskView).GetElements.remedialSplashViewElements;
                elements.container.gameObject.SetActive(true);
                // The lambda captures the first trial so that ReadyButtonClicked can start it.
                elements.readyButton.GetComponent<Button>().onClick.AddListener(() => ReadyButtonClicked(trial));
            }
            else
            {
                base.DoPretrial(trial);
            }
        }

        protected void ReadyButtonClicked( ITaskTrial trial )
        {
            EFMatRemedialSplashViewElements elements = (this.TaskViewPresenter.TaskView as EFMatCorsiTaskView).GetElements.remedialSplashViewElements;
            elements.container.gameObject.SetActive(false);
            // Removing every listener keeps a later click from starting the first trial again.
            elements.readyButton.GetComponent<Button>().onClick.RemoveAllListeners();
            base.DoPretrial(trial);
        }

        protected bool IsFirstTrial
        {
            get
            {
                return GetTrialIndex() == 0;
            }
        }
    }

}
