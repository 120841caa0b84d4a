/*
 * Holds the trial logger, summary logger, accumulator and logging meta as settable properties.
 * Every logging step is an empty virtual hook except AddTrialOutputToAccumulator, which forwards
 * to the accumulator when one is set. SetLoggingMeta returns this so that calls can be chained.
 */
using JALVOTIA.Core;
using TaskPattern;

namespace NewDmccSternberg
{
public class DmccSternbergTaskLogger : ICoreTaskLogger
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

    virtual public void SetupLoggers(double startTime)
    {
    }

    virtual public void LogTrialOutput(ITaskTrialOutput trialOutput)
    {
    }

    virtual public void AddResultsToAccumulator(
            ITaskTrialResult taskTrialResult,
            ITaskTrialOutput trialOutput)
            {
    }

    virtual public void AddTrialOutputToAccumulator(ITaskTrialOutput trialOutput)
    {
        // With no accumulator set, the trial output is dropped.
        TaskAccumulator?.AddTrialOutput(trialOutput);
    }

    virtual public void FinalizeLoggers()
    {
    }
}
}
