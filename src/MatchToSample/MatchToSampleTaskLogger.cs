/*
 * Holds the trial logger, summary logger, accumulator and logging meta as settable properties;
 * SetLoggingMeta returns the logger itself for chaining. The setup, trial-output, result and
 * finalize hooks do nothing here. AddTrialOutputToAccumulator is the only method that forwards
 * anything.
 */
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;

namespace MatchToSample
{
    public class MatchToSampleTaskLogger : ICoreTaskLogger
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

        }

        public virtual void LogTrialOutput(ITaskTrialOutput trialOutput)
        {

        }

        public virtual void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
        }

        public virtual void AddTrialOutputToAccumulator(ITaskTrialOutput trialOutput)
        {
            // The call is skipped when no accumulator has been set.
            TaskAccumulator?.AddTrialOutput(trialOutput);
        }

        public virtual void FinalizeLoggers()
        {

        }
    }
}
