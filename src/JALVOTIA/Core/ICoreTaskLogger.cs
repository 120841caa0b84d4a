using TaskPattern;

namespace JALVOTIA.Core {
	/// <summary>
	/// Holds a task's trial logger, summary logger and accumulator, and takes the task's logging
	/// hooks in place of GeneralTask's own handling.
	/// </summary>
	public interface ICoreTaskLogger {
		ITaskTrialLogger TrialLogger { get; set; }
		ITaskSummaryLogger TaskSummaryLogger { get; set; }
		ITaskAccumulator TaskAccumulator { get; set; }
		ICoreTaskLoggingMeta LoggingMeta { get; set; }

		ICoreTaskLogger SetLoggingMeta(ICoreTaskLoggingMeta loggingMeta);

		void SetupLoggers(double startTime);
		void LogTrialOutput(ITaskTrialOutput trialOutput);
		void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput);
		void AddTrialOutputToAccumulator(ITaskTrialOutput trialOutput);
		void FinalizeLoggers();
	}
}
