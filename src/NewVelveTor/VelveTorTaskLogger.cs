using EFMat;
using JALVOTIA.Core;
using TaskPattern;
namespace NewVelveTor
{
	/// <summary>
	/// Holds the loggers. Setup gives the summary logger the task's start time and accumulator
	/// forwarding does work here; the other hooks are empty overrides.
	/// </summary>
	public class VelveTorTaskLogger : ICoreTaskLogger
	{
		public ITaskTrialLogger TrialLogger { get; set; }
		public ITaskSummaryLogger TaskSummaryLogger { get; set; }
		public ITaskAccumulator TaskAccumulator { get; set; }
		public ICoreTaskLoggingMeta LoggingMeta { get; set; }

		public ICoreTaskLogger SetLoggingMeta(ICoreTaskLoggingMeta loggingMeta)
		{
			LoggingMeta = loggingMeta;
			return this;
		}

		public virtual void SetupLoggers(double startTime)
		{
			if (TaskSummaryLogger is EFMatSummaryLogger summaryLogger) summaryLogger.startTime = startTime;
		}
		public virtual void LogTrialOutput(ITaskTrialOutput trialOutput) {}
		public virtual void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {}
		public virtual void AddTrialOutputToAccumulator(ITaskTrialOutput trialOutput)
		{
			// With no accumulator set, trial outputs are dropped without error.
			TaskAccumulator?.AddTrialOutput(trialOutput);
		}
		public virtual void FinalizeLoggers() {}
	}
}
