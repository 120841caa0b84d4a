/*
 * Implements the core task logger interface as a shell that stores the trial, summary and
 * accumulator collaborators and the logging metadata. Only AddTrialOutputToAccumulator does work,
 * forwarding to the accumulator when one is set. The other virtual hooks are empty, so subclasses
 * can override them.
 */
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;

namespace Chegss
{
    public class ChegssTaskLogger : ICoreTaskLogger
    {
        public ITaskTrialLogger TrialLogger { get; set; }
        public ITaskSummaryLogger TaskSummaryLogger { get; set; }
        public ITaskAccumulator TaskAccumulator { get; set; }
        public ICoreTaskLoggingMeta LoggingMeta { get; set; }

        /// <summary>
        /// Returns itself so the call can be chained.
        /// </summary>
        public ICoreTaskLogger SetLoggingMeta(ICoreTaskLoggingMeta loggingMeta)
        {
            this.LoggingMeta = loggingMeta;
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
            TaskAccumulator?.AddTrialOutput(trialOutput);
        }

        public virtual void FinalizeLoggers()
        {
        }
    }
}
