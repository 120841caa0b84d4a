/*
 * Writes one summary JSON record to the battery log when the task finishes. The record holds the
 * accumulator's trial counts, the script parameters and the start and end times.
 */
using RALNOFEN.Utility;
using EFMat;
using LightJson;
using TaskPattern;

namespace NewMuriMulti
{
    public class MuriMultiSummaryLogger : EFMatSummaryLogger
    {
        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            // The accumulator output must be a MuriMultiAccumulatorOutput, because its fields are
            // read without a null check.
            var multiAccumulatorOutput = accumulatorOutput as MuriMultiAccumulatorOutput;

            var partLog = LogManager.GetBatteryLog();
            partLog.LogJsonObject(
                logName,
                startTime,
                new JsonObject
                {
                    {"Parameters", serializedScriptContext},
                    {"TotalTrials", multiAccumulatorOutput.totalTrials},
                    {"NumCorrect", multiAccumulatorOutput.totalCorrect},
                    {"NumIncorrect", multiAccumulatorOutput.totalIncorrect},
                    {"NoResponse", multiAccumulatorOutput.totalNoResponse},
                    {"StartTime", startTime},
                    {"EndTime", Epoch.Time},
                });
        }

        
    }
}
