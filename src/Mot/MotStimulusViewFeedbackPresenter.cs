/*
 * Runs the feedback wait for a parent view. It stores the view, the elements and the completion
 * callback, then starts a delayed coroutine on the parent. When the coroutine fires, all stored
 * state is cleared before the callback is invoked once. Timeout and normal feedback take separate
 * paths, but both wait timedoutFeedbackTime.
 */
using System;
using MotFeedback;
using TaskPattern;
using UnityEngine;

namespace Mot
{
    public class MotStimulusViewFeedbackPresenter
    {
        private GeneralTaskView _parentView;
        private MotStimulusViewElements _elements;
        private Action _timeoutFeedbackDone;
        private Coroutine _feedbackCoroutine;
        
        public void PresentTrialFeedback(GeneralTaskView parentView, MotStimulusViewElements elements, MotFeedbackProperties properties, Action done)
        {
            _parentView = parentView;
            _elements = elements;
            
            _timeoutFeedbackDone = done;
            
            // Timeout results take the timeout path; every other result gets normal feedback.
            if (properties.isTimeout)
            {
                TimeoutFeedback(properties);
                return;
            }
            DoNormalFeedback(properties);
        }

        private void FeedbackDone()
        {
            
            _feedbackCoroutine = null;
            // State is cleared before invoking, so a callback that starts new feedback is not
            // wiped afterwards.
            var buffer = _timeoutFeedbackDone;
            _timeoutFeedbackDone = null;
            _parentView = null;
            _elements = null;
            buffer?.Invoke();
        }
        
        private void DoNormalFeedback(MotFeedbackProperties feedbackProperties)
        {
            // Any pending feedback coroutine is cancelled first, so only one timer can complete.
            _parentView.CancelCoroutine(_feedbackCoroutine);
            _feedbackCoroutine = _parentView.RunAfterDelay(feedbackProperties.timingConfig.timedoutFeedbackTime, NormalFeedbackDone);
        }
        
        private void NormalFeedbackDone()
        {
            FeedbackDone();
        }

        private void TimeoutFeedback(MotFeedbackProperties feedbackProperties)
        {
            // The only caller sends timeout properties here, so this branch completes immediately
            // only for other direct calls.
            if (!feedbackProperties.isTimeout)
            {
                FeedbackDone();
                return;
            }
            _parentView.CancelCoroutine(_feedbackCoroutine);
            _feedbackCoroutine = _parentView.RunAfterDelay(feedbackProperties.timingConfig.timedoutFeedbackTime, TimeoutFeedbackDone);
        }
        
        private void TimeoutFeedbackDone()
        {
            FeedbackDone();
        }
    }
}
