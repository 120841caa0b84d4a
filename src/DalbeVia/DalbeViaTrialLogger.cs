/*
 * Records one task's trial log as JSON objects in a general log that is opened on the first write
 * of any kind. Each Trial record joins the dataset item held by the item configurator with the
 * scored result, so the task sets the configurator before each AddResults.
 */
using EFMat;
using LightJson;
using RALNOFEN.Utility;
using TaskPattern;

namespace NewDalbeVia
{
	/// <summary>
	/// Writes a Start event, one Trial record per result and an End event to the task's log.
	/// </summary>
	public class DalbeViaTrialLogger : EFMatTrialLogger
	{
		private GeneralPartLog TrialLog;
		private DalbeViaItemConfigurator itemConfigurator;

		public override void BeginTrialLogger()
		{
			TrialLog = LogManager.CreateGeneralLog(logName, serializedStageInfo, serializedScriptContext);
			TrialLog.LogJsonObject(new JsonObject() {
				{ "Event", "Start" },
				{ "Time", Epoch.Time },
			});
		}

		/// <summary>
		/// SetConfigurator must run first; the configurator still holds the trial just answered.
		/// </summary>
		public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
		{
			var result = taskTrialResult as DalbeViaTaskTrialResult;
			// A trial logged before any Begin first opens the log and writes its Start event.
			if (TrialLog == null) BeginTrialLogger();
			DalbeViaDatasetItem trial = itemConfigurator.Trial;
			// ResponseTime and ReactionTime are -1 for a timed-out trial; otherwise reaction time
			// is responseTime minus responseStartTime, e.g. 12.80 - 12.35 gives 0.45 seconds.
			TrialLog.LogJsonObject(new JsonObject() {
				{ "Event", "Trial" },
				{ "TrialNumber", result.trialNumber },
				{ "TrialN", trial.trialN },
				{ "Stimulus", trial.stim },
				{ "Resp1", trial.resp1 },
				{ "Resp2", trial.resp2 },
				{ "CorrectResponse", trial.correct },
				{ "TrialType", trial.type },
				{ "TrialSwitch", trial.trialSwitch },
				{ "Response", result.response },
				{ "IsCorrect", result.isCorrect },
				{ "TimedOut", result.timedOut },
				{ "ResponseStartTime", result.responseStartTime },
				{ "ResponseTime", result.timedOut ? -1 : result.responseTime },
				{ "ReactionTime", result.timedOut ? -1 : result.responseTime - result.responseStartTime },
			});
		}

		public override void EndTrialLogger()
		{
			// A task that logged no trial still gets a log holding Start and End.
			if (TrialLog == null) BeginTrialLogger();
			TrialLog.LogJsonObject(new JsonObject() {
				{ "Event", "End" },
				{ "Time", Epoch.Time },
			});
		}

		public void SetConfigurator(DalbeViaItemConfigurator itemConfig)
		{
			itemConfigurator = itemConfig;
		}
	}
}
