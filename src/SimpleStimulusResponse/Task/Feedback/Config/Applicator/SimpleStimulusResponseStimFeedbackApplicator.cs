using SimpleStimulusResponse.Task.Feedback.View;
using SimpleStimulusResponse.Task.Logging.Events;
using SimpleStimulusResponse.Task.Stimulus;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Feedback.Config.Applicator
{
    /// <summary>
    /// Shows a trial's feedback in place of the stimulus: the stimulus container is hidden and the
    /// feedback item shows the config's message for the result. A missing or disabled config
    /// shows nothing. Feedback is not logged: the trial's events are written before it runs.
    /// </summary>
    public class SimpleStimulusResponseStimFeedbackApplicator
    {
        private readonly SimpleStimulusResponseTaskFeedbackConfig _config;
        private readonly SimpleStimulusResponseTaskFeedbackViewElements _feedbackElements;
        private readonly SimpleStimulusResponseEventLogger _eventLogger;
        private readonly SimpleStimulusResponseTaskStimulusViewElements _stimElements;

        public SimpleStimulusResponseStimFeedbackApplicator(
            SimpleStimulusResponseTaskFeedbackConfig config,
            SimpleStimulusResponseTaskFeedbackViewElements feedbackElements,
            SimpleStimulusResponseEventLogger eventLogger,
            SimpleStimulusResponseTaskStimulusViewElements stimElements)
        {
            _config = config;
            _feedbackElements = feedbackElements;
            _eventLogger = eventLogger;
            _stimElements = stimElements;
        }

        public void ApplyFeedbackConfig(SimpleStimulusResponseTaskFeedbackProperties props)
        {
            if (_config == null || !_config.enabled || _feedbackElements?.feedbackItem == null)
            {
                return;
            }

            string message = props.timedOut ? _config.timedOutText : props.isCorrect ? _config.correctText : _config.incorrectText;
            string hex = props.isCorrect && !props.timedOut ? _config.correctColorHex : _config.incorrectColorHex;

            if (!ColorUtility.TryParseHtmlString(hex.StartsWith("#") ? hex : "#" + hex, out Color color))
            {
                color = Color.white;
            }

            if (_stimElements?.container != null)
            {
                _stimElements.container.gameObject.SetActive(false);
            }

            _feedbackElements.feedbackItem.Show(message, color);
        }
    }
}
