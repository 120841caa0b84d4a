/*
 * Remedial run of the flanker practice task. Before the first trial it shows a splash with a ready
 * button and starts that trial only once the button is pressed. Later trials start directly, and
 * it never reports a failed practice.
 */
using System;

using Cysharp.Threading.Tasks;
using JsonConfig;
using KAUI;
using LeafShared;
using TaskPattern;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Random = System.Random;

namespace EFMatFlanker
{
    // A remedial task
    public class EFMatFlankerRemedialTask : EFMatFlankerPracticeTask, IRemedialTask
    {
        #region TaskPattern.ITask
        protected override bool FailedPractice()
        {
            // Replaces the practice threshold check, so TaskOutput always reports failedPractice
            // as false however many errors occur.
            return false;
        }
        #endregion

        #region TaskPattern.TrialTask
        protected override void DoPretrial(ITaskTrial trial)
        {
            if (IsFirstTrial) {

                EFMatCongruency.EFMatCongruencyTaskView taskView = TaskViewPresenter.TaskView as EFMatCongruency.EFMatCongruencyTaskView;
                EFMat.EFMatRemedialSplashViewElements remedialElements = taskView.GetElements.remedialSplashViewElements;
                remedialElements.container.gameObject.SetActive(true);
                // The lambda captures this first trial so that the click can resume it through
                // ReadyButtonClicked.
                remedialElements.readyButton.GetComponent<Button>().onClick.AddListener(() => ReadyButtonClicked(trial));
            }
            else {
                base.DoPretrial(trial);
            }
        }

        protected void ReadyButtonClicked(ITaskTrial trial)
        {
            EFMatCongruency.EFMatCongruencyTaskView taskView = TaskViewPresenter.TaskView as EFMatCongruency.EFMatCongruencyTaskView;
            EFMat.EFMatRemedialSplashViewElements remedialElements = taskView.GetElements.remedialSplashViewElements;
            remedialElements.container.gameObject.SetActive(false);
            // Listeners are removed before the trial starts, so a second click cannot start the
            // same trial again.
            remedialElements.readyButton.GetComponent<Button>().onClick.RemoveAllListeners();

            base.DoPretrial(trial);
        }
        #endregion

        #region Internal
        protected bool IsFirstTrial
        {
            get
            {
                // True only while the item configurator is at index 0.
                return _itemConfigurator.trialIndex == 0;
            }
        }
        #endregion
    }
}
