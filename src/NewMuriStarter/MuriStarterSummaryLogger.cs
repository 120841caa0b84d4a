/*
 * Writes one JSON summary of a finished task to the battery log. The summary holds the serialized
 * parameters, the four trial counts from the accumulator output, and start and end times, logged
 * under the logger's name and start time.
 */
using LightJson;

namespace NewMuriStarter {
    public class MuriStarterSummaryLogger : EFMat.EFMatSummaryLogger {
        public override void Finalize(TaskPattern.ITaskAccumulatorOutput accumulatorOutput) {
            MuriStarterAccumulatorOutput output =
                accumulatorOutput as MuriStarterAccumulatorOutput;

            BatteryLog batteryLog = LogManager.GetBatteryLog();

            string loggerName = logName;
            double loggerStart = startTime;

            JsonObject js = new JsonObject();

            js.Add("Parameters", serializedScriptContext);

            // The output must be a MuriStarterAccumulatorOutput, or these reads throw on null.
            js.Add("TotalTrials", output.totalTrials);
            js.Add("NumCorrect", output.totalCorrect);
            js.Add("NumIncorrect", output.totalIncorrect);
            js.Add("NoResponse", output.totalNoResponse);

            js.Add("StartTime", startTime);
            // EndTime is taken when Finalize runs, while StartTime is the logger's stored start
            // time.
            js.Add("EndTime", RALNOFEN.Utility.Epoch.Time);

            batteryLog.LogJsonObject(loggerName, loggerStart, js);
        }
    }
}
