/*
 * Writes one JSON summary to the battery log when the task ends. It holds the script parameters,
 * the trial counts from MuriMultiAccumulatorOutput, the start time and the current epoch time as
 * the end time.
 */
using TaskPattern;
using Ralnofen.Debug;
using TPSerialize = TaskPattern.Serialize;
using RALNOFEN.Utility;
using LightJson;
using EFMat;

namespace MuriMulti
{
    public class MuriMultiSummaryLogger : EFMatSummaryLogger
    {
        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            // The output must be a MuriMultiAccumulatorOutput, because the as-cast gives null for
            // any other type.
            MuriMultiAccumulatorOutput output = accumulatorOutput as MuriMultiAccumulatorOutput;

            BatteryLog logger = LogManager.GetBatteryLog();
            logger.LogJsonObject(logName, startTime, new JsonObject()
            {
                {"Parameters", serializedScriptContext},
                {"TotalTrials", output.totalTrials},
                {"NumCorrect", output.totalCorrect},
                {"NumIncorrect", output.totalIncorrect },
                {"NoResponse", output.totalNoResponse },
                {"StartTime", startTime },
                {"EndTime", Epoch.Time}
            });
        }
    }
}
