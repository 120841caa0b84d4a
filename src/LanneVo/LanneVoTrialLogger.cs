/*
 * LanneVoTaskLogger sets logName, start time, stage info and script context before
 * BeginTrialLogger opens the general log with them. Each Trial record joins the configurator's
 * current trial with the result's response and timing, and ReactionTime is derived from the
 * response start, response time and timeout flag.
 */
using EFMat;
using LightJson;
using RALNOFEN.Utility;
using TaskPattern;

namespace NewLanneVo
{
	/// <summary>
	/// Writes a Start event, one Trial record per result and an End event to the task's log.
	/// </summary>
	public class LanneVoTrialLogger : EFMatTrialLogger
	{
		/// <summary>
		/// Null until BeginTrialLogger runs; AddResults and EndTrialLogger open it on demand, so
		/// each log starts with a Start event.
		/// </summary>
		private GeneralPartLog TrialLog;
		private LanneVoItemConfigurator itemConfigurator;
		private LanneVoTaskConfig taskConfig;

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
			var result = taskTrialResult as LanneVoTaskTrialResult;
			if (TrialLog == null) BeginTrialLogger();
			// Read at log time, not kept per trial: a later Update of the configurator replaces
			// it.
			LanneVoDatasetItem trial = itemConfigurator.Trial;
			TrialLog.LogJsonObject(new JsonObject() {
				{ "Event", "Trial" },
				{ "TrialN", trial.trialN },
				{ "StimLeft", trial.stimLeft },
				{ "StimRight", trial.stimRight },
				{ "ChoiceA", trial.choiceA },
				{ "ChoiceB", trial.choiceB },
				{ "CorrectResponse", trial.correct },
				{ "TrialType", trial.type },
				{ "Response", result.response },
				{ "IsCorrect", result.isCorrect },
				{ "TimedOut", result.timedOut },
				{ "PresentationTime", result.presentationTime },
				{ "ResponseStartTime", result.responseStartTime },
				{ "ResponseTime", result.responseTime },
				{ "ReactionTime", GeneralTaskTrialLogger.CalculateReactionTime(result.responseStartTime, result.responseTime, result.timedOut, 1) },
			});
		}

		public override void EndTrialLogger()
		{
			if (TrialLog == null) BeginTrialLogger();
			TrialLog.LogJsonObject(new JsonObject() {
				{ "Event", "End" },
				{ "Time", Epoch.Time },
			});
		}

		public void SetConfigurator(LanneVoItemConfigurator itemConfig, LanneVoTaskConfig config)
		{
			// Kept by reference so AddResults reads the configurator's trial at each call.
			itemConfigurator = itemConfig;
			taskConfig = config;
		}
	}
}
