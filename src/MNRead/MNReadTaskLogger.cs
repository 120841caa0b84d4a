/*
 * Holds the MNRead trial logger, summary logger, accumulator and logging meta but does no logging
 * itself. Its setup, trial-output, result and finalize hooks are empty virtual methods for
 * subclasses to fill. Only AddTrialOutputToAccumulator acts, forwarding to the accumulator when
 * one is set.
 */
using TaskPattern;
using CoreTP;
using NewMuri;
using RALNOFEN.Parameters;
using RALNOFEN.General.Algorithms;
using System.Collections.Generic;
using List = CoreTP.Dataset.List;
using EFMat;
using JALVOTIA.Core;

namespace MNRead
{
    public class MNReadTaskLogger : ICoreTaskLogger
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
            LoggingMeta = loggingMeta;
            return this;
        }

        public virtual void SetupLoggers(double startTime) { }

        public virtual void LogTrialOutput(ITaskTrialOutput trialOutput) { }

        public virtual void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) { }

        public virtual void AddTrialOutputToAccumulator(ITaskTrialOutput trialOutput)
        {
            TaskAccumulator?.AddTrialOutput(trialOutput);
        }

        public virtual void FinalizeLoggers() { }
    }
}
