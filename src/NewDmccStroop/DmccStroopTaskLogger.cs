using EFMat;
using JALVOTIA.Core;
using TaskPattern;
using RALNOFEN.MonoBehaviours.Logging;
using UnityEngine;

namespace NewDmccStroop {
    /// <summary>
    /// Only AddTrialOutputToAccumulator does work here, and it does nothing when TaskAccumulator is
    /// null. The other FSM hooks are empty virtual methods for subclasses.
    /// </summary>
    public class DmccStroopTaskLogger : ICoreTaskLogger
    {
        public ITaskTrialLogger TrialLogger { get; set; }
        public ITaskSummaryLogger TaskSummaryLogger { get; set; }
        public ITaskAccumulator TaskAccumulator { get; set; }
        public ICoreTaskLoggingMeta LoggingMeta { get; set; }

        /// <summary>
        /// Returns this logger so calls can be chained.
        /// </summary>
        public ICoreTaskLogger SetLoggingMeta(ICoreTaskLoggingMeta loggingMeta) {
            LoggingMeta = loggingMeta;
            return this;
        }

        public virtual void SetupLoggers(double startTime) {
        }

        // Called by FSM when a trial output needs to be logged
        public virtual void LogTrialOutput(ITaskTrialOutput trialOutput) {
        }

        // Called by FSM when a trial result needs to be ingested
        // Called in trial recap display state
        public virtual void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
        }
        // Called by FSM after updating the results are accumulated
        public virtual void AddTrialOutputToAccumulator(ITaskTrialOutput trialOutput) {
            // Check if TaskAccumulator is null
            TaskAccumulator?.AddTrialOutput(trialOutput);
        }
        // Called by FSM when the task is complete
        public virtual void FinalizeLoggers() {
        }
    }
}
