/*
 * Runs trial feedback for the stimulus view. A timed-out trial waits timedoutFeedbackTime through
 * the parent view's RunAfterDelay; any other trial finishes at once. State from one call is kept
 * in fields and cleared in FeedbackDone before the done callback runs.
 */
using System;
using UnityEngine;

namespace CoreSpan
{
    public class CoreSpanStimulusViewFeedbackPresenter
    {

        TaskPattern.GeneralTaskView _parentView;
        CoreSpanStimulusViewElements _elements;
        Action _timeoutFeedbackDone;
        Coroutine _feedbackCoroutine;

        public void PresentTrialFeedback(TaskPattern.GeneralTaskView parentView, CoreSpanStimulusViewElements elements, CoreSpanFeedbackProperties properties, Action done)
        {
            _parentView = parentView;
            _elements = elements;
            _timeoutFeedbackDone = done;
            if (properties.isTimeout)
            {
                TimeoutFeedback(properties);
                return;
            }
            DoNormalFeedback(properties);
        }
        /// <summary>
        /// Resets every field before invoking, so the callback can start a new feedback round
        /// without its state being wiped.
        /// </summary>
        void FeedbackDone()
        {
            _feedbackCoroutine = null;
            var feedbackDone = _timeoutFeedbackDone;
            _timeoutFeedbackDone = null;
            _parentView = null;
            _elements = null;
            feedbackDone?.Invoke();
        }

        /// <summary>
        /// Cancels any pending timeout wait from an earlier call and completes on this same call.
        /// </summary>
        void DoNormalFeedback(CoreSpanFeedbackProperties feedbackProperties)
        {
            Color feedbackColor = feedbackProperties.isCorrect ? Color.green : Color.red;
            _parentView.CancelCoroutine(_feedbackCoroutine);
            NormalFeedbackDone();
        }
        void NormalFeedbackDone()
        {
            FeedbackDone();
        }

        /// <summary>
        /// Cancels a previous wait first, so only one timeout coroutine is tracked in
        /// _feedbackCoroutine.
        /// </summary>
        void TimeoutFeedback(CoreSpanFeedbackProperties feedbackProperties)
        {
            if (!feedbackProperties.isTimeout)
            {
                FeedbackDone();
                return;
            }

            _parentView.CancelCoroutine(_feedbackCoroutine);
            _feedbackCoroutine = _parentView.RunAfterDelay(feedbackProperties.timingConfig.timedoutFeedbackTime, TimeoutFeedbackDone);
        }
        void TimeoutFeedbackDone()
        {
            FeedbackDone();
        }
    }

}
