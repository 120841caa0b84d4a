/*
 * Keeps the trial logger, summary logger, accumulator and logging meta as settable slots for the
 * core task. Every hook is virtual, so a subclass can give it work.
 */
using JALVOTIA.Core;
using TaskPattern;

namespace NewDalbeVia
{
	/// <summary>
	/// Holds the loggers; the task writes through them itself, so only accumulator forwarding does
	/// work here.
	/// </summary>
	public class DalbeViaTaskLogger : ICoreTaskLogger
	{
		public ITaskTrialLogger TrialLogger { get; set; }
		public ITaskSummaryLogger TaskSummaryLogger { get; set; }
		public ITaskAccumulator TaskAccumulator { get; set; }
		public ICoreTaskLoggingMeta LoggingMeta { get; set; }

		/// <summary>
		/// Stores the meta and returns this logger, so a caller can chain further calls.
		/// </summary>
		public ICoreTaskLogger SetLoggingMeta(ICoreTaskLoggingMeta loggingMeta)
		{
			LoggingMeta = loggingMeta;
			return this;
		}

		public virtual void SetupLoggers(double startTime) {}
		public virtual void LogTrialOutput(ITaskTrialOutput trialOutput) {}
		public virtual void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {}
		public virtual void AddTrialOutputToAccumulator(ITaskTrialOutput trialOutput)
		{
			// When no accumulator has been assigned, the trial output is dropped without error.
			TaskAccumulator?.AddTrialOutput(trialOutput);
		}
		public virtual void FinalizeLoggers() {}
	}
}
