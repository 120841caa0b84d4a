/*
 * Shows a single trial's feedback for the stimulus view by waiting a timed delay and then calling
 * back. Both the normal and timeout paths run a delay of timedoutFeedbackTime through the parent
 * view. Each cancels any pending delay first, so only one timer is ever pending. When the delay
 * ends, FeedbackDone drops the view references and invokes the stored callback once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;
using DG.Tweening;

namespace Ufov
{   
    public class UfovStimulusViewFeedbackPresenter
    {
        GeneralTaskView _parentView;
        UfovStimulusViewElements _elements;
        Action _timeoutFeedbackDone;
        Coroutine _feedbackCoroutine;

        /// <summary>
        /// Stores the view, elements and callback for this request; a new call replaces the
        /// previous request's values.
        /// </summary>
        public void PresentTrialFeedback(GeneralTaskView parentView, UfovStimulusViewElements elements, UfovFeedbackProperties properties, Action done)
        {
            _parentView = parentView;
            _elements = elements;
            _timeoutFeedbackDone = done;

            if (properties.isTimeout){
                TimeoutFeedback(properties);
                return;
            }
            DoNormalFeedback(properties);
        }

        /// <summary>
        /// Clears the coroutine, callback and references before invoking, so the presenter keeps no
        /// view between trials and a callback cannot fire twice.
        /// </summary>
        private void FeedbackDone()
        {
            _feedbackCoroutine = null;

            var callback = _timeoutFeedbackDone;
            _timeoutFeedbackDone = null;
            _parentView = null;
            _elements = null;
            if (callback == null)
                return;
            callback();
        }

        private void DoNormalFeedback(UfovFeedbackProperties feedbackProperties){
            
            Color feedbackColor = feedbackProperties.isCorrect ? Color.green : Color.red;  

            // Start a timer, and call the timeout callback when it's done.
            _parentView.CancelCoroutine(_feedbackCoroutine);
            // The correct and incorrect path waits the same timedoutFeedbackTime as the timeout
            // path.
            _feedbackCoroutine = _parentView.RunAfterDelay(feedbackProperties.timingConfig.timedoutFeedbackTime, NormalFeedbackDone);
        }

        private void NormalFeedbackDone()
        {
            FeedbackDone();
        }

        /// <summary>
        /// Reached only when isTimeout is true; otherwise it finishes at once through FeedbackDone.
        /// </summary>
        private void TimeoutFeedback(UfovFeedbackProperties feedbackProperties)
        {
            if (!feedbackProperties.isTimeout)
            {
                FeedbackDone();
                return;
            }

            // Start a timer, and call the timeout callback when it's done.
            _parentView.CancelCoroutine(_feedbackCoroutine);
            _feedbackCoroutine = _parentView.RunAfterDelay(feedbackProperties.timingConfig.timedoutFeedbackTime, TimeoutFeedbackDone);
        }

        private void TimeoutFeedbackDone()
        {
            FeedbackDone();
        }
    }
}
