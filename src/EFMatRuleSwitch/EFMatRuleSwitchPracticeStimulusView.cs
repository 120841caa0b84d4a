/*
 * Shows practice feedback for a rule switch trial. The correct or incorrect panel stays up for the
 * timing config's feedback time, then the panel is hidden and the caller's done callback runs.
 * Other properties, or a view with no practice elements, get the base stimulus view's feedback
 * instead.
 */
using System;
using EFMat;
using TaskPattern;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// The stimulus view of a practice round: after each trial it shows the practice feedback
    /// panel (correct or incorrect) for the timing config's feedbackTime.
    /// </summary>
    public class EFMatRuleSwitchPracticeStimulusView : EFMatRuleSwitchStimulusView, ITaskTrialFeedback
    {
        public EFMatPracticeFeedbackViewElements practiceFeedbackElements;

        /// <summary>
        /// Holds the callback of the feedback now showing, from PresentTrialFeedback until
        /// PracticeFeedbackDone hands it back.
        /// </summary>
        private Action<ITaskTrialFeedback> _practiceFeedbackDone;

        /// <summary>
        /// This method is declared with new, not override, so a call made through a variable typed
        /// as the base stimulus view runs the base feedback, not this one.
        /// </summary>
        public new void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            var feedbackProperties = properties as EFMatRuleSwitchFeedbackProperties;
            if (feedbackProperties == null || practiceFeedbackElements == null)
            {
                base.PresentTrialFeedback(properties, done);
                return;
            }

            _practiceFeedbackDone = done;

            practiceFeedbackElements.container.gameObject.SetActive(true);
            practiceFeedbackElements.correct.gameObject.SetActive(feedbackProperties.isCorrect);
            practiceFeedbackElements.incorrect.gameObject.SetActive(!feedbackProperties.isCorrect);

            float feedbackTime = feedbackProperties.timingConfig == null ? 0f : feedbackProperties.timingConfig.feedbackTime;
            RunAfterDelay(feedbackTime, PracticeFeedbackDone);
        }

        private void PracticeFeedbackDone()
        {
            practiceFeedbackElements.correct.gameObject.SetActive(false);
            practiceFeedbackElements.incorrect.gameObject.SetActive(false);
            practiceFeedbackElements.container.gameObject.SetActive(false);

            // The field is cleared before done runs, so a new feedback that done starts keeps its
            // own callback.
            var done = _practiceFeedbackDone;
            _practiceFeedbackDone = null;
            done?.Invoke(this);
        }
    }
}
