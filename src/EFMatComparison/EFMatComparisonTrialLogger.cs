using EFMat;
using LightJson;
using RALNOFEN.Utility;
using TaskPattern;

namespace EFMatComparison
{
	/// <summary>
	/// Writes one log a block: a Start event, a Trial event a trial (the pair in display order,
	/// the larger, the number tapped, whether it was right and whether it timed out), an End
	/// event.
	/// </summary>
	public class EFMatComparisonTrialLogger : EFMatTrialLogger
	{
		private EFMatComparisonItemConfigurator itemConfigurator;
		private GeneralPartLog trialLog;

		public override void BeginTrialLogger()
		{
			trialLog = LogManager.CreateGeneralLog("EFMat" + logName, serializedStageInfo, serializedScriptContext, null, false);
			trialLog.LogJsonObject(new JsonObject
			{
				["Event"] = "Start",
				["Time"] = Epoch.Time,
			});
		}

		/// <summary>
		/// The pair is the item configurator's current trial, so SetItemConfig must have been
		/// called first. A time-out logs no response and a reaction time of -1.
		/// </summary>
		public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
		{
			var result = taskTrialResult as GeneralTaskTrialResult;
			var responseOutput = (trialOutput as GeneralTaskTrialOutput).responseOutput as GeneralTaskResponseOutput;
			var responderOutput = responseOutput.responderOutput as EFMatComparisonResponderOutput;
			var item = itemConfigurator.Trial();

			if (trialLog == null)
			{
				BeginTrialLogger();
			}

			JsonValue response = JsonValue.Null;
			if (responseOutput.SelectedInt == 0)
			{
				response = item.numberPair.Number1;
			}
			else if (responseOutput.SelectedInt == 1)
			{
				response = item.numberPair.Number2;
			}

			trialLog.LogJsonObject(new JsonObject
			{
				["Event"] = "Trial",
				["TrialNumber"] = itemConfigurator.trialIndex,
				["NumberSet"] = item.numberSetLabel.ToString(),
				["Number1"] = item.numberPair.Number1,
				["Number2"] = item.numberPair.Number2,
				["CorrectResponse"] = item.numberPair.LargerNumber,
				["Response"] = response,
				["IsCorrect"] = result.isCorrect,
				["IsNoResponse"] = result.timedOut,
				["PresentationTime"] = responderOutput.startTimeEpoch,
				["ResponseTime"] = result.timedOut ? -1 : responderOutput.responseTime,
				["ReactionTime"] = result.timedOut ? -1 : responderOutput.responseTime - responderOutput.startTimeEpoch,
			});
		}

		public override void EndTrialLogger()
		{
			if (trialLog == null)
			{
				BeginTrialLogger();
			}
			trialLog.LogJsonObject(new JsonObject
			{
				["Event"] = "End",
				["Time"] = Epoch.Time,
			});
		}

		public void SetItemConfig(EFMatComparisonItemConfigurator itemConfig)
		{
			itemConfigurator = itemConfig;
		}
	}
}
