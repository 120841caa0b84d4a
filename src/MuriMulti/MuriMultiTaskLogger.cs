/*
 * Holds the trial logger, summary logger, accumulator and logging meta that the core task code
 * assigns, and forwards each trial output to the accumulator when one is set. Its other hooks are
 * virtual with empty bodies, so any further logging comes from subclasses.
 */
using MuriHub;
using MuriCore;
using Ralnofen.Debug;
using UnityEngine;
using LightJson;
using JALVOTIA.Core;
using TaskPattern;
using RALNOFEN.Utility;
using EFMat;

namespace MuriMulti
{
    public class MuriMultiTaskLogger : ICoreTaskLogger
    {

        public TaskPattern.ITaskTrialLogger TrialLogger { get; set; }

        public TaskPattern.ITaskSummaryLogger TaskSummaryLogger { get; set; }

        public TaskPattern.ITaskAccumulator TaskAccumulator { get; set; }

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
            // With no accumulator assigned, the null-conditional call drops the trial output
            // without error.
            TaskAccumulator?.AddTrialOutput(trialOutput);

        }
        public virtual void FinalizeLoggers()
        {

        }
    }
}
