/*
 * Response view that also gives trial feedback. DoPresent stamps the presentation time, clears the
 * timeout flag and shows the container. PresentTrialFeedback waits a fixed delay before calling
 * back. The responder calls SetTimedOut on timeout.
 */
using System;
using TaskPattern;
using UnityEngine;
using _Tasks._EFMat.Shared.GTP;
using NewMuri;
using TMPro;

namespace ForagingTask
{
    public class ForagingTaskResponseView : GeneralTaskResponseView, ITaskTrialFeedback
    {
        public bool TimedOut { get; private set; }
        private System.Action<ITaskTrialFeedback> _feedbackDone;
        public double TimeOfPresentation { get; private set; }

        private ForagingTaskResponseViewElements _elements => Elements as ForagingTaskResponseViewElements;
        private ForagingTaskResponseViewConfig _config => Config as ForagingTaskResponseViewConfig;

        public ForagingTaskResponseView(ForagingTaskResponseViewConfig config)
        {
            Config = config;
        }

        protected override bool DoPresent()
        {
            // The time is recorded first, so the stamp marks the start of presentation.
            TimeOfPresentation = RALNOFEN.Utility.Epoch.Time;
            // The flag is cleared on each presentation so a timeout from an earlier trial does not
            // carry over.
            ResetResponseValues();
            _elements.container.gameObject.SetActive(true);
            ApplyConfig();
            return false;
        }

        private void ResetResponseValues()
        {
            TimedOut = false;
        }

        private void ApplyConfig()
        {
            
        }

        protected override void AddListeners()
        {

        }

        protected override void RemoveListeners()
        {
        }

        public virtual void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _feedbackDone = done;


            var feedback = properties.CastToConcreteType<ForagingTaskFeedbackProperties>();

            // Feedback finishes after RunAfterDelay with a delay of 1, whatever the result.
            RunAfterDelay(1, FeedbackDone);
        }

        private void FeedbackDone()
        {
            // The callback is cleared before it is invoked, so a second FeedbackDone call does
            // nothing.
            var feedbackDone = _feedbackDone;
            _feedbackDone = null;

            feedbackDone?.Invoke(this);
        }

        public void SetTimedOut()
        {
            TimedOut = true;
        }
    }
}
