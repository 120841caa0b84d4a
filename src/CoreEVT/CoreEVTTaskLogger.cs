/*
 * Logger container for the task. It holds the trial logger, summary logger, accumulator and
 * logging meta as settable properties. Its hooks are empty virtual methods, except for forwarding
 * trial outputs to the accumulator.
 */
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;

namespace CoreEVT
{
    /// <summary>
    /// Logs behavioural data for the CoreEVT.
    /// </summary>
    public class CoreEVTTaskLogger : ICoreTaskLogger
    {
        public ITaskTrialLogger TrialLogger { get; set; }
        public ITaskSummaryLogger TaskSummaryLogger { get; set; }
        public ITaskAccumulator TaskAccumulator { get; set; }
        public ICoreTaskLoggingMeta LoggingMeta { get; set; }

        public ICoreTaskLogger SetLoggingMeta(ICoreTaskLoggingMeta loggingMeta)
        {
            LoggingMeta = loggingMeta;
            // Returns itself so the call can be chained.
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
            // Does nothing while no accumulator is assigned.
            TaskAccumulator?.AddTrialOutput(trialOutput);
        }

        public virtual void FinalizeLoggers()
        {
        }
    }
}
