using LightJson;
using JALVOTIA.Core;
using RALNOFEN.Scripting;
using Stimuli;

namespace JALVOTIA.Core{
    /// <summary>
    /// These fields are private. PartLoggingMeta declares public fields with the same names that
    /// hide them, and only those are set.
    /// </summary>
    public class IPartLoggingMeta : ICoreTaskLoggingMeta{
        JsonObject serializedBatteryStageInfo;
        JsonObject serializedScriptingContext; // the dynamically loaded scripting variables from the json battery

        public IPartLoggingMeta() {
        }
    }

    public class PartLoggingMeta : IPartLoggingMeta{
        public JsonObject serializedBatteryStageInfo;
        public JsonObject serializedScriptingContext; // the dynamically loaded scripting variables from the json battery
        /// <summary>
        /// Reaction time leaves out feedback time unless this is set.
        /// </summary>
        public bool     includeFeedbackTimeInReactionTime = false;

        public PartLoggingMeta(){}
    }
}
