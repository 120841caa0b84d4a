/*
 * Turns each evaluated trial into a JSON record that joins the dataset row from the item
 * configurator with the response and timing results. The Start event is written lazily on the
 * first result if BeginTrialLogger has not run. SetConfigurator must be called before any result,
 * because every record reads itemConfigurator.Trial, which is whatever trial the configurator
 * loaded last.
 */
using TaskPattern;
using System.Collections.Generic;
using EFMat;
using LightJson;
using UnityEngine;
using RALNOFEN.Utility;
namespace NewVelveTor
{
	/// <summary>
	/// Writes a Start event, one Trial record per result and an End event to a log under
	/// "NewVelveTorTrial".
	/// </summary>
	public class VelveTorTrialLogger : EFMatTrialLogger
	{
		private GeneralPartLog TrialLog;
		private GeneralPartLog ActionLog;
		private VelveTorTaskConfig taskConfigurator;
		private VelveTorItemConfigurator itemConfigurator;
		private int _trialIndex;
		
		public override void BeginTrialLogger()
		{
			string logName = "NewVelveTorTrial";
			TrialLog = LogManager.CreateGeneralLog(toplevelSubdir: logName, 
				stageInfo: serializedStageInfo, scriptContext: serializedScriptContext);
			TrialLog.LogJsonObject(new JsonObject()
			{
				{"Event", "Start"},
				{"Time", Epoch.Time },
			});
		}

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
		{
			VelveTorTaskTrialResult result = (taskTrialResult as VelveTorTaskTrialResult);
			// Begin logging if we haven't started already
			if (TrialLog == null) BeginTrialLogger();
			// Reaction times are computed twice: once from software timestamps in seconds and once
			// from hardware timestamps in milliseconds. The HWA fields pass hardware times through
			// the shared input-time adjustment.
			TrialLog.LogJsonObject(new JsonObject(){
				{ "Event", "Trial"},
				{ "TrialN", itemConfigurator.Trial.trialN },
				{ "StimLabel", itemConfigurator.Trial.stimLabel },
				{ "StimColor", itemConfigurator.Trial.stimColor },
				{ "Resp1Label", itemConfigurator.Trial.resp1Label },
				{ "Resp1Color", itemConfigurator.Trial.resp1Color },
				{ "Resp2Label", itemConfigurator.Trial.resp2Label },
				{ "Resp2Color", itemConfigurator.Trial.resp2Color },
				{ "CorrectResp", itemConfigurator.Trial.correct },
				{ "TrialType", itemConfigurator.Trial.trialType },
				{ "TrialSwitch", itemConfigurator.Trial.trialSwitch },
				{ "Response", result.response },
				{ "IsCorrect", result.isCorrect },
				{ "TimedOut", result.timedOut },
				{ "PresentationTime", result.presentationTime },
				{ "ResponseStartTime", result.responseStartTime },
				{ "ResponseStartTimeHW", result.responseStartTimeHW },
				{ "ResponseStartTimeHWA", TaskPattern.GeneralTaskTrialLogger.CalculateAdjustedInputTime(result.responseStartTimeHW) },
				{ "ResponseTime", result.responseTime },
				{ "ResponseTimeHW", result.responseTimeHW },
				{ "ResponseTimeHWA", TaskPattern.GeneralTaskTrialLogger.CalculateAdjustedInputTime(result.responseTimeHW) },
				{ "ReactionTime", TaskPattern.GeneralTaskTrialLogger.CalculateReactionTime(result.responseStartTime, result.responseTime, result.timedOut, 1/*sec*/) },
				{ "ReactionTimeHW", TaskPattern.GeneralTaskTrialLogger.CalculateReactionTime(result.responseStartTimeHW, result.responseTimeHW, result.timedOut, 1000/*ms*/) },
			}); 
		}

		/// <summary>
		/// Requires TrialLog to exist, so BeginTrialLogger or at least one AddResults call must
		/// have run first.
		/// </summary>
		public override void EndTrialLogger()
		{
			TrialLog.LogJsonObject(new JsonObject()
			{
				{"Event", "End"},
				{"Time", Epoch.Time },
			});
		}

		/// <summary>
		/// Stores the item configurator that AddResults reads each trial's dataset row from, with
		/// the task config kept alongside it.
		/// </summary>
		public void SetConfigurator(
			VelveTorItemConfigurator itemConfig,
			VelveTorTaskConfig taskConfig
		){
			taskConfigurator = taskConfig;
			itemConfigurator = itemConfig;
		}

		public void SetTrialIndex(int trialIndex)
		{
			_trialIndex = trialIndex;
		}

		/// <summary>
		/// Joins integers with a comma and space and trims the final separator, so [1, 2, 3] gives
		/// "1, 2, 3". The early return keeps Substring from getting a negative length on an empty
		/// list.
		/// </summary>
		private string ListToString(List<int> list)
		{
			if (list.Count == 0) return "";
			string rt = "";
			foreach(int i in list) { rt += $"{i}, "; }
			return rt.Substring(0, rt.Length-2);
		}
	}
}
