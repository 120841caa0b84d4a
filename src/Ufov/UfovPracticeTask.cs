/*
 * Adds practice and remedial rounds to the UFOV task and a stimulus view that marks each practice
 * trial correct or incorrect. The practice task counts incorrect trials as they are evaluated and
 * reports the pass or fail verdict in its task output. The remedial task never fails practice and
 * holds its first trial behind a splash until its Ready button is tapped. The practice stimulus
 * view shows a feedback mark for a configured time and then reports back through the callback it
 * was handed.
 */
using System;
using TaskPattern;
using UnityEngine;

namespace Ufov
{
    // Practice task implementation
    public class UfovPracticeTask : UfovTask, IPracticeTask, IAbortablePracticeTask
    {
        /// <summary>
        /// Counts every practice trial that evaluates as incorrect.
        /// </summary>
        protected int practiceErrors = 0;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var result = base.EvaluateTrial(trial, trialOutput) as UfovTaskTrialResult;
            // The count only grows, so it covers every trial evaluated so far in this task
            // instance.
            if (!result.isCorrect)
                practiceErrors++;
            return result;
        }

        /// <summary>
        /// Two or more errors fail practice. The remedial task overrides this.
        /// </summary>
        protected virtual bool FailedPractice() => practiceErrors >= 2;

        /// <summary>
        /// The verdict is computed when the output is asked for, so it reflects only the trials
        /// evaluated by then.
        /// </summary>
        public override ITaskOutput TaskOutput() => new EFMat.EFMatTaskOutput() { failedPractice = FailedPractice() };
    }

    public class UfovRemedialTask : UfovPracticeTask, IRemedialTask
    {
        protected override bool FailedPractice() => false;

        /// <summary>
        /// The first trial is held behind the remedial splash until Ready is pressed.
        /// </summary>
        protected override void DoPretrial(ITaskTrial trial)
        {
            if (GetTrialIndex() == 0)
            {
                var elements = (TaskViewPresenter.TaskView as UfovTaskView).GetElements.remedialSplashViewElements;
                elements.container.gameObject.SetActive(true);
                // Only the first trial waits here; base.DoPretrial runs later from
                // ReadyButtonClicked.
                elements.readyButton.onClick.AddListener(() => ReadyButtonClicked(trial));
            }
            else
                base.DoPretrial(trial);
        }

        protected void ReadyButtonClicked(ITaskTrial trial)
        {
            var elements = (TaskViewPresenter.TaskView as UfovTaskView).GetElements.remedialSplashViewElements;
            elements.container.gameObject.SetActive(false);
            // Clearing the listeners makes a second tap unable to start the pretrial twice.
            elements.readyButton.onClick.RemoveAllListeners();
            base.DoPretrial(trial);
        }
    }

    /// <summary>
    /// Stimulus view for practice rounds: it also shows a correct or incorrect mark after each trial.
    /// </summary>
    public class UfovPracticeStimulusView : UfovStimulusView, ITaskTrialFeedback
    {
        public UfovPracticeFeedbackViewElements practiceFeedbackElements;

        private Action<ITaskTrialFeedback> _practiceFeedbackDone;

        /// <summary>
        /// Because this class lists ITaskTrialFeedback again, calls through that interface reach
        /// this method and not the base one it hides.
        /// </summary>
        public new void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            var feedbackProperties = properties as UfovFeedbackProperties;
            // Stored before the early return so FeedbackDone can report back even when no mark is
            // shown.
            _practiceFeedbackDone = done;
            if (feedbackProperties == null || practiceFeedbackElements == null)
            {
                FeedbackDone();
                return;
            }

            practiceFeedbackElements.container.gameObject.SetActive(true);
            practiceFeedbackElements.correct.gameObject.SetActive(feedbackProperties.isCorrect);
            practiceFeedbackElements.incorrect.gameObject.SetActive(!feedbackProperties.isCorrect);

            // A timed-out trial uses timedoutFeedbackTime; any other trial uses feedbackTime.
            var time = feedbackProperties.isTimeout ? _config.timingConfig.timedoutFeedbackTime : _config.timingConfig.feedbackTime;
            RunAfterDelay(time, FeedbackDone);
        }

        private void FeedbackDone()
        {
            if (practiceFeedbackElements != null)
            {
                practiceFeedbackElements.correct.gameObject.SetActive(false);
                practiceFeedbackElements.incorrect.gameObject.SetActive(false);
                practiceFeedbackElements.container.gameObject.SetActive(false);
            }
            var callback = _practiceFeedbackDone;
            // Cleared before invoking, so the callback runs once and can start new feedback
            // without having it wiped.
            _practiceFeedbackDone = null;
            callback?.Invoke(this);
        }
    }

    /// <summary>
    /// Scene references for practice feedback: the container shows one of the two marks.
    /// </summary>
    public class UfovPracticeFeedbackViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public Transform correct;
        public Transform incorrect;
    }
}
