/*
 * Holds the first trial of a remedial run behind a splash screen. On trial index 0, DoPretrial
 * shows the remedial splash and waits for its ready button. The click hides the splash, clears the
 * button's listeners and only then runs the base pretrial. Every later trial goes straight to the
 * base pretrial.
 */
using EFMat;
using SimpleStimulusResponse.Task.Response;
using SimpleStimulusResponse.Task.Scoring;
using SimpleStimulusResponse.Task.Sequencing;
using SimpleStimulusResponse.Task.Settings;
using SimpleStimulusResponse.Task.Trial;
using SimpleStimulusResponse.Task.View;
using TaskPattern;
using UnityEngine.UI;

namespace SimpleStimulusResponse.Task.Task
{
    public class SimpleStimulusResponseRemedialTask : SimpleStimulusResponsePracticeTask, IRemedialTask
    {
        
        protected override void DoPretrial(ITaskTrial trial)
        {
            if (IsFirstTrial)
            {
                var elements = (TaskViewPresenter.TaskView as SimpleStimulusResponseTaskView).GetElements.remedialSplashViewElements;
                elements.container.gameObject.SetActive(true);
                // The listener captures this trial, so the click continues the same trial whose
                // pretrial was deferred.
                elements.readyButton.GetComponent<Button>().onClick.AddListener(() => ReadyButtonClicked(trial));
            }
            else
            {
                base.DoPretrial(trial);
            }
        }
        
        protected void ReadyButtonClicked(ITaskTrial trial)
        {
            var elements = (TaskViewPresenter.TaskView as SimpleStimulusResponseTaskView).GetElements.remedialSplashViewElements;
            elements.container.gameObject.SetActive(false);
            // Removing the listeners means a later click, or showing the splash again, cannot run
            // the base pretrial for a stale trial.
            elements.readyButton.GetComponent<Button>().onClick.RemoveAllListeners();

            base.DoPretrial(trial);
        }
        
        /// <summary>
        /// True only when GetTrialIndex returns 0.
        /// </summary>
        protected bool IsFirstTrial => GetTrialIndex() == 0;
    }
}
