using System.Collections.Generic;
using LightJson;
using SimpleStimulusResponse.Task.Logging.Instructions;

namespace SimpleStimulusResponse.Task.Logging
{
    /// <summary>
    /// The logging presets of a task config json. Each section's keys choose which of its events
    /// go into the log (null keeps them all); its instructions add derived entries first.
    /// </summary>
    public class SimpleStimulusResponseTaskLoggingConfig
    {
        public JsonArray beginKeys;
        public List<ISimpleStimulusResponseInstruction> beginInstructions;

        public JsonArray trialKeys;
        public List<ISimpleStimulusResponseInstruction> trialInstructions;

        public JsonArray endKeys;
        public List<ISimpleStimulusResponseInstruction> endInstructions;

        public JsonArray resourceKeys;
    }

    /// <summary>
    /// The stage's settings and script context, as the logs' headers and the summary carry them.
    /// </summary>
    public class SimpleStimulusResponseTaskLoggingMeta
    {
        public JsonObject serializedBatteryStageInfo;
        public JsonObject serializedScriptingContext;
    }

    public interface ISimpleStimulusResponseTaskHasLoggingMeta
    {
        SimpleStimulusResponseTaskLoggingMeta LoggingMeta { get; }
    }
}
