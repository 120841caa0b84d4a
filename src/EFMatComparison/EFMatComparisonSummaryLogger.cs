using EFMat;
using LightJson;
using RALNOFEN.Utility;
using TaskPattern;

namespace EFMatComparison
{
	/// <summary>
	/// Writes the block's counts to the battery log under the block's log name. A block that ended
	/// before its first trial logs zeros.
	/// </summary>
	public class EFMatComparisonSummaryLogger : EFMatSummaryLogger
	{
		public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
		{
			var output = accumulatorOutput as EFMatComparisonAccumulatorOutput;
			if (output == null)
			{
				output = new EFMatComparisonAccumulatorOutput();
			}

			LogManager.GetBatteryLog().LogJsonObject(logName, startTime, new JsonObject
			{
				["Parameters"] = serializedScriptContext,
				["TotalTrials"] = output.totalTrials,
				["Hits"] = output.hits,
				["Misses"] = output.misses,
				["NoResponse"] = output.noResponses,
				["HitAverageReactionTime"] = output.hitAverageReactionTime,
				["StartTime"] = startTime,
				["EndTime"] = Epoch.Time,
			});
		}
	}
}
