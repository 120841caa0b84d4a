using EFMat;
using LightJson;
using RALNOFEN.Utility;
using TaskPattern;

namespace NewLanneVo
{
	public class LanneVoSummaryLogger : EFMatSummaryLogger
	{
		/// <summary>
		/// Writes one summary record per task to the battery log from the accumulated counts.
		/// </summary>
		public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
		{
			var output = accumulatorOutput as LanneVoAccumulatorOutput;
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
