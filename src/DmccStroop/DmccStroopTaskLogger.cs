/*
 * Holds the trial logger, summary logger, accumulator and logging-meta references. Only
 * AddTrialOutputToAccumulator does any work; the other hooks are empty virtual methods that
 * subclasses can override.
 */
using UnityEngine;
using JALVOTIA;
using JALVOTIA.Core;
using TaskPattern;

namespace DmccStroop
{
    public class DmccStroopTaskLogger : ICoreTaskLogger
    {
        public ITaskTrialLogger TrialLogger { get; set; }
        public ITaskSummaryLogger TaskSummaryLogger { get; set; }

        public ITaskAccumulator TaskAccumulator { get; set; }

        public ICoreTaskLoggingMeta LoggingMeta { get; set; }

        /// <summary>
        /// Returns this so the call can be chained.
        /// </summary>
        public ICoreTaskLogger SetLoggingMeta(ICoreTaskLoggingMeta loggingMeta)
        {
            LoggingMeta = loggingMeta;
            return this;
        }

        public virtual void SetupLoggers(double startTime)
        {
        }

        public virtual void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
        }

        public virtual void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
        }

        public virtual void AddTrialOutputToAccumulator(ITaskTrialOutput trialOutput)
        {
            // With no accumulator set, the null-conditional call drops the output without error.
            TaskAccumulator?.AddTrialOutput(trialOutput);
        }

        public virtual void FinalizeLoggers()
        {
        }
    }
}
