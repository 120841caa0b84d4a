using System.Collections.Generic;
using LightJson;
using SimpleStimulusResponse.Task.Feedback.Config;
using SimpleStimulusResponse.Task.Logging;

namespace SimpleStimulusResponse.Task.DataSource.JsonInterpretation {
    /// <summary>
    /// Marks the classes that turn a task's json files into its configs.
    /// </summary>
    public interface ISimpleStimulusResponseJsonInterpreter {
    }

    /// <summary>
    /// What reading a task config json gives.
    /// </summary>
    public interface ISimpleStimulusResponseTaskConfigJsonInterpreterResult {
        SimpleStimulusResponseTaskJsonHeaderInfo TaskJsonHeaderInfo { get; }
        Dictionary<string, JsonObject> VersionToData { get; }
        SimpleStimulusResponseTaskLoggingConfig LoggingConfig { get; }
        SimpleStimulusResponseTaskFeedbackConfig PracticeFeedbackConfig { get; }
        SimpleStimulusResponseTaskFeedbackConfig AssessmentFeedbackConfig { get; }
        string PracticeFolderName { get; }
    }
}
