/*
 * A practice task that never reports failure. Before its first trial it shows a ready splash and
 * holds back the pretrial step until the ready button is clicked. Later trials skip the splash and
 * go straight to the base pretrial.
 */
using AOT;
using RALNOFEN.Localization.Datastore;
using TaskPattern;
using UnityEngine.UI;

namespace Mot
{
    public class MotRemedialTask : MotPracticeTask, IRemedialTask
    {
        /// <summary>
        /// Overriding to false means the two-miss rule inherited from the practice task never flags
        /// a remedial run.
        /// </summary>
        protected override bool FailedPractice() => false;

        protected override void DoPretrial(ITaskTrial trial)
        {
            if (IsFirstTrial)
            {
                var view = TaskViewPresenter.TaskView as MotTaskView;
                var elements = view.GetElements.remedialSplashViewElements;
                elements.container.gameObject.SetActive(true);
                // The listener captures this first trial, so the click runs that trial's pretrial.
                elements.readyButton.GetComponent<Button>().onClick.AddListener(() => ReadyButtonClicked(trial));
            }
            else
                base.DoPretrial(trial);
        }

        protected void ReadyButtonClicked(ITaskTrial trial)
        {
            var view = TaskViewPresenter.TaskView as MotTaskView;
            var elements = view.GetElements.remedialSplashViewElements;
            elements.container.gameObject.SetActive(false);
            // All listeners are removed so that further clicks cannot start the pretrial a second
            // time.
            elements.readyButton.GetComponent<Button>().onClick.RemoveAllListeners();
            // The base pretrial runs only here for the first trial, after the splash is hidden.
            base.DoPretrial(trial);
        }
        
        /// <summary>
        /// Index 0 marks the first trial; this assumes the trial index is zero-based.
        /// </summary>
        protected bool IsFirstTrial => GetTrialIndex() == 0;
    }
}
