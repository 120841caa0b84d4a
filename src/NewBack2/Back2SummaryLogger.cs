/*
 * Builds one summary entry when the block finalizes, holding the script context, the accumulator's
 * stats as JSON and the start and end epoch times, and writes it to the battery log keyed by
 * logName and startTime.
 */
using EFMat;
using LightJson;
using RALNOFEN.Utility;
using TaskPattern;

namespace NewBack2
{
    /// <summary>
    /// Writes one battery log entry under logName with the accumulator's summary columns.
    /// </summary>
    public class Back2SummaryLogger : EFMatSummaryLogger
    {
        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            EFMatAccumulatorOutput output = accumulatorOutput as EFMatAccumulatorOutput;
            JsonObject entry = new JsonObject();
            entry.Add("Parameters", serializedScriptContext);
            entry.Add("Stats", output?.stats?.ToJson() ?? new JsonObject());
            entry.Add("StartTime", startTime);
            entry.Add("EndTime", Epoch.Time);
            LogManager.GetBatteryLog().LogJsonObject(logName, startTime, entry);
        }
    }
}
