/*
 * Default core logger that holds the trial logger, summary logger, accumulator and logging meta
 * for a task. Its hooks are empty virtual methods for subclasses to fill. The exception is
 * AddTrialOutputToAccumulator, which passes trial output to the accumulator when one is set.
 */
using TaskPattern;

namespace JALVOTIA.Core {
	public class CoreTaskLogger : ICoreTaskLogger {
		public ITaskTrialLogger TrialLogger {get; set;}
		public ITaskSummaryLogger TaskSummaryLogger {get; set;}
		public ITaskAccumulator TaskAccumulator {get; set;}

		public ICoreTaskLoggingMeta LoggingMeta {get; set;}

		public ICoreTaskLogger SetLoggingMeta(ICoreTaskLoggingMeta loggingMeta) {
			LoggingMeta = loggingMeta;
			return this;
		}

		public virtual void SetupLoggers(double startTime) {}

		public virtual void LogTrialOutput(ITaskTrialOutput trialOutput) {}

		public virtual void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {}

		public virtual void AddTrialOutputToAccumulator(ITaskTrialOutput trialOutput) {
			if (TaskAccumulator == null) { return; }
			TaskAccumulator.AddTrialOutput(trialOutput);
		}
		
		public virtual void FinalizeLoggers() {}
	}
}
