using LightJson;
using RALNOFEN.Extensions;
using SimpleStimulusResponse.Task.Feedback.Config;

namespace SimpleStimulusResponse.Task.DataSource.JsonInterpretation {
    /// <summary>
    /// Reads one feedback block of the task config json:
    /// { "enabled": true, "correct": "Correct!", "incorrect": "Incorrect", "timedOut": "Too slow",
    ///   "correctColor": "#00FF00", "incorrectColor": "#FF0000" }. Every field is optional; a
    /// missing block gives feedback that is turned off.
    /// </summary>
    public class SimpleStimulusResponseFeedbackJsonInterpreter : ISimpleStimulusResponseJsonInterpreter {
        public SimpleStimulusResponseTaskFeedbackConfig InterpretJson(JsonObject feedback) {
            var config = new SimpleStimulusResponseTaskFeedbackConfig();
            if (feedback == null) {
                config.enabled = false;
                return config;
            }

            config.enabled = (bool) feedback.Get("enabled", true);
            config.correctText = (string) feedback.Get("correct", config.correctText);
            config.incorrectText = (string) feedback.Get("incorrect", config.incorrectText);
            config.timedOutText = (string) feedback.Get("timedOut", config.timedOutText);
            config.correctColorHex = (string) feedback.Get("correctColor", config.correctColorHex);
            config.incorrectColorHex = (string) feedback.Get("incorrectColor", config.incorrectColorHex);
            return config;
        }
    }
}
