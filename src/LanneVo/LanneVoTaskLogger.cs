using EFMat;
using JALVOTIA.Core;

namespace NewLanneVo
{
	/// <summary>
	/// Holds the loggers and, when the task starts, gives the trial and summary loggers the log name
	/// "NewLanneVo", the task's start time and the stage and script context of the run.
	/// </summary>
	public class LanneVoTaskLogger : CoreTaskLogger
	{
		public const string LogName = "NewLanneVo";

		public override void SetupLoggers(double startTime)
		{
			var meta = LoggingMeta as PartLoggingMeta;
			if (TrialLogger is EFMatTrialLogger trialLogger)
			{
				trialLogger.logName = LogName;
				trialLogger.startTime = startTime;
				if (meta != null)
				{
					trialLogger.serializedStageInfo = meta.serializedBatteryStageInfo;
					trialLogger.serializedScriptContext = meta.serializedScriptingContext;
					trialLogger.includeFeedbackTimeInReactionTime = meta.includeFeedbackTimeInReactionTime;
				}
			}
			if (TaskSummaryLogger is EFMatSummaryLogger summaryLogger)
			{
				summaryLogger.logName = LogName;
				summaryLogger.startTime = startTime;
				if (meta != null)
				{
					summaryLogger.serializedStageInfo = meta.serializedBatteryStageInfo;
					summaryLogger.serializedScriptContext = meta.serializedScriptingContext;
				}
			}
		}
	}
}
