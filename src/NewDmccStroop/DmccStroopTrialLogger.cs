/*
 * Turns each trial result into one JSON Trial event in a general log, between a Start and an End
 * event. BeginTrialLogger creates the log; AddResults and EndTrialLogger each call it first when
 * no log exists yet, so a Start event is always written before the others. Trial meta fields come
 * from the item configurator passed to SetItemAndTaskConfigurator and are read when AddResults
 * runs, so that configurator must still hold the logged trial at that point.
 */
using EFMat;
using LightJson;
using RALNOFEN.Utility;
using TaskPattern;

namespace NewDmccStroop
{
    /// <summary>
    /// Writes a Start event, one Trial event per result and an End event to a general log named
    /// after logName ("NewDmccStroop").
    /// </summary>
    public class DmccStroopTrialLogger : EFMatTrialLogger
    {
        private GeneralPartLog TrialLog;
        private DmccStroopItemConfigurator itemConfigurator;
        private DmccStroopTaskConfig taskConfigurator;

        public override void BeginTrialLogger()
        {
            // logName, serializedStageInfo and serializedScriptContext come from the base logger;
            // every later event goes to this one log object.
            TrialLog = LogManager.CreateGeneralLog(
                logName,
                serializedStageInfo,
                serializedScriptContext);

            TrialLog.LogJsonObject(new JsonObject
            {
                {"Event", "Start"},
                {"Time", Epoch.Time}
            });
        }

        /// <summary>
        /// The trial's meta fields come from the item configurator's current item. A timed-out
        /// trial logs ReactionTime -1.
        /// </summary>
        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            if (TrialLog == null) BeginTrialLogger();
            var result = taskTrialResult as DmccStroopTaskTrialResult;
            // Without a configurator, every meta field logs null and TrialN logs 0.
            DmccStroopDatasetItem item = itemConfigurator?.TrialConfig;
            // Example: responseStartTime 1000.2 and responseTime 1000.85 give 0.65; a timeout or a
            // responseTime of -1 gives -1.
            double reactionTime = result.timedOut || result.responseTime < 0 ? -1 : result.responseTime - result.responseStartTime;

            // Stimulus and StimulusColor come from the first stimulus element only, and an empty
            // list logs null; a missing audio record logs JSON null.
            TrialLog.LogJsonObject(new JsonObject
            {
                {"Event", "Trial"},
                {"TrialN", item?.trialN ?? 0},
                {"Condition", item?.condition},
                {"TrialType", item?.trialType},
                {"TrialSwitch", item?.trialSwitch},
                {"Stimulus", item != null && item.Stimulus != null && item.Stimulus.Count > 0 ? item.Stimulus[0].Label : null},
                {"StimulusColor", item != null && item.Stimulus != null && item.Stimulus.Count > 0 ? item.Stimulus[0].Color : null},
                {"CorrectResponse", item?.correctColor},
                {"Response", result.response},
                {"IsCorrect", result.isCorrect},
                {"TimedOut", result.timedOut},
                {"PresentationTime", result.presentationTime},
                {"ResponseStartTime", result.responseStartTime},
                {"ResponseTime", result.responseTime},
                {"ReactionTime", reactionTime},
                {"AudioResponse", result.recordedAudioInfo != null ? result.recordedAudioInfo.Serialized : JsonValue.Null}
            });
        }

        public override void EndTrialLogger()
        {
            if (TrialLog == null) BeginTrialLogger();
            TrialLog.LogJsonObject(new JsonObject
            {
                {"Event", "End"},
                {"Time", Epoch.Time}
            });
        }

        public void SetItemAndTaskConfigurator(DmccStroopItemConfigurator itemConfig, DmccStroopTaskConfig taskConfig)
        {
            itemConfigurator = itemConfig;
            taskConfigurator = taskConfig;
        }
    }
}
