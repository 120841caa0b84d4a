/*
 * Writes one summary JSON record to the battery log when the task ends. It combines the script
 * parameters, the accumulator's trial counts and the start and end times.
 */
using UnityEngine;
using TaskPattern;
using LightJson;
using EFMat;
using RALNOFEN.Utility;

namespace DmccStroop
{
    public class DmccStroopSummaryLogger : EFMatSummaryLogger
    {
        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            // The output must be a DmccStroopAccumulatorOutput. EndTime is the epoch time at the
            // moment Finalize runs.
            var output = accumulatorOutput as DmccStroopAccumulatorOutput;
            var batteryLog = LogManager.GetBatteryLog();
            batteryLog.LogJsonObject(logName, startTime, new JsonObject
            {
                { "Parameters", serializedScriptContext },
                { "TotalTrials", output.totalTrials},
                { "NumCorrect", output.totalCorrect},
                { "NumIncorrect", output.totalIncorrect},
                { "NoResponse", output.totalNoResponse},
                { "StartTime", startTime },
                { "EndTime", Epoch.Time }
            });
        }
    }
}
