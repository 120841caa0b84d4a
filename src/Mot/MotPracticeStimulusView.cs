/*
 * Adds practice feedback to the stimulus view. A feedback request shows the container and either
 * the correct or the incorrect marker. It then waits the configured feedback time, hides all three
 * objects and reports through the stored callback. The callback is cleared after it is invoked, so
 * it runs once per request.
 */
using System;
using Algorithm.Probe.DataModel;
using MotFeedback;
using TaskPattern;
using TMPro;
using UnityEngine;

namespace Mot
{
    public class MotPracticeStimulusView : MotStimulusView, ITaskTrialFeedback
    {
        public MotPracticeFeedbackViewElements practiceFeedbackElements;
        
        private Action<ITaskTrialFeedback> _feedbackDone;

        protected override bool DoPresent()
        {
            return base.DoPresent();
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            // properties must be a MotFeedbackProperties, because isCorrect is read from the cast
            // result without a check.
            var feedbackProperties = properties as MotFeedbackProperties;
            _feedbackDone = done;
            
            practiceFeedbackElements.container.gameObject.SetActive(true);
            // Exactly one marker is active: isCorrect true shows correct, false shows incorrect.
            practiceFeedbackElements.correct.gameObject.SetActive(feedbackProperties.isCorrect);
            practiceFeedbackElements.incorrect.gameObject.SetActive(!feedbackProperties.isCorrect);
            
            
            // feedbackTime goes to RunAfterDelay as stored; the cue and tracking times in the base
            // view are divided by 1000 first.
            RunAfterDelay(_config.timingConfig.feedbackTime, FeedbackDone);
        }
        
        private void FeedbackDone()
        {
            practiceFeedbackElements.correct.gameObject.SetActive(false);
            practiceFeedbackElements.incorrect.gameObject.SetActive(false);
            practiceFeedbackElements.container.gameObject.SetActive(false);
            // The container and markers are already hidden when the callback runs, so the next
            // step starts with no feedback on screen.
            _feedbackDone?.Invoke(this);
            _feedbackDone = null;
        }
    }
}
