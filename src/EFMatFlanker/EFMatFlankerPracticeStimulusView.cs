/*
 * Shows practice feedback on top of the flanker stimulus. PresentTrialFeedback hides the stimulus
 * images, shows a correct or incorrect indicator, and waits for the configured feedback time.
 * FeedbackDone then hides everything again and hands control back through the stored callback.
 */
using System;
using TaskPattern;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LeafShared;
using KAUI;
using Cysharp.Threading.Tasks;
using Threading;

namespace EFMatFlanker
{
    public class EFMatFlankerPracticeStimulusView : EFMatFlankerStimulusView, ITaskTrialFeedback
    {
        public EFMat.EFMatPracticeFeedbackViewElements practiceFeedbackElements;

        // feedback callback
        private Action<ITaskTrialFeedback> _feedbackDone;

        // practice stim will also show feedback
        protected override bool DoPresent()
        {
            return base.DoPresent();
        }

        // show feedback for a period of time
        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            // The properties are expected to be congruency feedback properties: isCorrect picks
            // which indicator is shown, and timingConfig.feedbackTime gives the delay in seconds.
            var feedbackProperties = properties as EFMatCongruency.EFMatCongruencyFeedbackProperties;

            _feedbackDone = done;

            ShowSubviews(false);

            practiceFeedbackElements.container.gameObject.SetActive(true);

            practiceFeedbackElements.correct.gameObject.SetActive(feedbackProperties.isCorrect);
            practiceFeedbackElements.incorrect.gameObject.SetActive(!feedbackProperties.isCorrect);

            // The delay runs without blocking the caller; for example, a feedbackTime of 1.5 calls
            // FeedbackDone about 1.5 seconds later.
            UniTask.Delay(TimeSpan.FromSeconds(feedbackProperties.timingConfig.feedbackTime)).ContinueWith(FeedbackDone).Forget();
        }

        private void FeedbackDone()
        {
            // Resets the target image tint to white before the next trial is shown.
            _elements.target.image.color = Color.white;
            practiceFeedbackElements.correct.gameObject.SetActive(false);
            practiceFeedbackElements.incorrect.gameObject.SetActive(false);
            practiceFeedbackElements.container.gameObject.SetActive(false);

            _feedbackDone?.Invoke(this);

            // The callback is cleared only after it is invoked, so a later stray FeedbackDone call
            // cannot report the same feedback twice.
            _feedbackDone = null;
        }
    }
}
