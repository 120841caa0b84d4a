/*
 * Logger container whose setup, trial logging, result accumulation and finalize hooks do nothing.
 * AddTrialOutputToAccumulator is the only one that acts, passing trial output to TaskAccumulator
 * when one is set. SetLoggingMeta returns this, so calls can be chained.
 */
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine.Assertions;

namespace NewMuriMulti
{
    public class MuriMultiTaskLogger : ICoreTaskLogger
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

        /// <summary>
        /// Results are not passed to TaskAccumulator here. The method is virtual, so a subclass can
        /// add that.
        /// </summary>
        public virtual void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
        }

        public virtual void AddTrialOutputToAccumulator(ITaskTrialOutput trialOutput)
        {
            // If no accumulator is assigned, the call is skipped and nothing is recorded.
            TaskAccumulator?.AddTrialOutput(trialOutput);
        }

        public virtual void FinalizeLoggers()
        {
        }
    }
}
