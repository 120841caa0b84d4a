/*
 * Adds practice feedback to the Corsi stimulus view. PresentTrialFeedback shows a correct or
 * incorrect mark for props.duration; FeedbackDone then hides the marks and the container and calls
 * the stored done callback with this view.
 */
using EFMat;
using TaskPattern;
using KAUI;
using System;
using UnityEngine;

namespace EFMatCorsi
{
    public class EFMatCorsiPracticeStimulusView : EFMatCorsiStimulusView, ITaskTrialFeedback
    {
        public EFMatPracticeFeedbackViewElements practiceFeedbackElements;
        Action<ITaskTrialFeedback> _feedbackDone;

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _feedbackDone = done;
            EFMatCorsiFeedbackProperties props = properties as EFMatCorsiFeedbackProperties;
            practiceFeedbackElements.container.gameObject.SetActive(true);
            practiceFeedbackElements.correct.gameObject.SetActive(props.isCorrect);
            practiceFeedbackElements.incorrect.gameObject.SetActive(!props.isCorrect);
            RunAfterDelay(props.duration, FeedbackDone);
        }

        void FeedbackDone()
        {
            practiceFeedbackElements.correct.gameObject.SetActive(false);
            practiceFeedbackElements.incorrect.gameObject.SetActive(false);
            practiceFeedbackElements.container.gameObject.SetActive(false);
            // The callback is cleared before it runs. A PresentTrialFeedback made from inside it
            // keeps its new callback, and a second FeedbackDone calls nothing.
            Action<ITaskTrialFeedback> a = _feedbackDone;
            _feedbackDone = null;
            a?.Invoke(this);
        }
    }
}
