using RALNOFEN.Log;
using JALVOTIA.Core;
using UnityEngine;

namespace CoreGilt {
    // This logger class has a few functions per set of logs you may need.
    // Set Trial/Action/Summary Loggers to CoreGiltTrialLogger, CoreGiltActionLogger, CoreGiltSummaryLogger accordingly

    // This class is the concrete implementation of ICoreTaskLogger.
    // It's probably the least boilerplate code
    public class CoreGiltTaskLogger : ICoreTaskLogger {
        /// <summary>
        /// Holds references to the loggers and accumulator. Apart from forwarding trial outputs,
        /// its hooks do nothing here.
        /// </summary>
        public TaskPattern.ITaskTrialLogger TrialLogger { get; set; }

        public TaskPattern.ITaskSummaryLogger TaskSummaryLogger { get; set; }

        public TaskPattern.ITaskAccumulator TaskAccumulator { get; set; }

        public ICoreTaskLoggingMeta LoggingMeta { get; set; }

        public ICoreTaskLogger SetLoggingMeta(ICoreTaskLoggingMeta loggingMeta) {
            LoggingMeta = loggingMeta;
            return this;
        }

        /// <summary>
        /// Empty virtual hooks for subclasses to override. The base versions do nothing.
        /// </summary>
        public virtual void SetupLoggers(double startTime) {}
        public virtual void LogTrialOutput(TaskPattern.ITaskTrialOutput trialOutput) {}
        public virtual void AddResultsToAccumulator(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput) {}

        public virtual void AddTrialOutputToAccumulator(TaskPattern.ITaskTrialOutput trialOutput) {
            // Forwards only when an accumulator has been assigned. Otherwise the output is
            // dropped.
            TaskAccumulator?.AddTrialOutput(trialOutput);
        }
        public virtual void FinalizeLoggers() {}
    }
}
