/*
 * Writes the UFOV trial log as JSON objects in a general log named Ufov. A Start event comes
 * first, then one Trial event per result, then an End event. The log opens lazily: AddResults and
 * EndTrialLogger open it if BeginTrialLogger has not run, so Start always comes first.
 * serializedStageInfo must be set before the first open.
 */
using RALNOFEN.IO;
using RALNOFEN.Utility;
using LightJson;
using TaskPattern;

namespace Ufov
{
    public class UfovTrialLogger : GeneralTaskTrialLogger
    {
        private GeneralPartLog TrialLog;
        /// <summary>
        /// This is read only when the log is created, so changing it later does not affect an open
        /// log.
        /// </summary>
        public JsonObject serializedStageInfo;
        public string LogName => "Ufov";

        public void BeginTrialLogger()
        {
            TrialLog = LogManager.CreateGeneralLog(LogName, serializedStageInfo);

            JsonObject initialLog = new JsonObject();
            initialLog.Add("Event", "Start");
            initialLog.Add("Time", Epoch.Time);
            TrialLog.LogJsonObject(initialLog);
        }

        /// <summary>
        /// The result must be a UfovTaskTrialResult.
        /// </summary>
        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // Opens the log with its Start event on the first result if it is not open yet.
            if (TrialLog == null)
                BeginTrialLogger();

            var result = taskTrialResult as UfovTaskTrialResult;
            // ReactionTime is the response stamp minus the presentation stamp, in the stamps'
            // units; for example, 1000.2 and 1000.9 give 0.7. Timed-out trials log -1.
            TrialLog.LogJsonObject(new JsonObject()
            {
                {"Event", "Trial"},
                {"TrialNumber", result.trialNum},
                {"CentralStimType", result.centralStimType},
                {"SelectedCentral", result.selectedFocus},
                {"CentralCorrect", result.isFocusCorrect},
                {"SelectedPeripheral", result.selectedTarget},
                {"PeripheralLocation", result.targetStimLocation},
                {"PeripheralCorrect", result.isTargetCorrect},
                {"PresentationTime", result.presentationTime},
                {"ResponseTime", result.responseTime},
                {"ReactionTime", result.timedOut ? -1 : result.responseTime - result.presentationTime},
                {"PresentationDuration", result.presentationDuration},
                {"StimDuration", result.stimDuration},
                {"ResponseCorrect", result.isCorrect},
                {"TimedOut", result.timedOut}
            });
        }

        public void EndTrialLogger()
        {
            // An End without any earlier call still writes Start first, which gives a log of just
            // Start and End.
            if (TrialLog == null)
                BeginTrialLogger();
            JsonObject endLog = new JsonObject();
            endLog.Add("Event", "End");
            endLog.Add("Time", Epoch.Time);
            TrialLog.LogJsonObject(endLog);
        }
    }
}
