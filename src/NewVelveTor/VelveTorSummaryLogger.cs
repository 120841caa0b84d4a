/*
 * Writes one summary JSON object to the battery log when the task finishes. It combines the
 * accumulator's counts with the run parameters, the start time set by
 * VelveTorTaskLogger.SetupLoggers and the current time as the end.
 */
using EFMat;
using RALNOFEN.Utility;
using LightJson;
using TaskPattern;

namespace NewVelveTor
{
	public class VelveTorSummaryLogger : EFMatSummaryLogger
	{
		public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
		{
			VelveTorAccumulatorOutput output = accumulatorOutput as VelveTorAccumulatorOutput;
            BatteryLog log = LogManager.GetBatteryLog();

            log.LogJsonObject(logName, startTime, new JsonObject()
            {
                { "Parameters", serializedScriptContext }, 
				{ "TotalTrials", output.totalTrials },
				{ "NumCorrect", output.totalCorrect },
				{ "NumIncorrect", output.totalIncorrect },
				{ "NoResponse", output.totalNoResponse },
				{ "StartTime", startTime },
				{ "EndTime", Epoch.Time },
            });
		}
	}
}
