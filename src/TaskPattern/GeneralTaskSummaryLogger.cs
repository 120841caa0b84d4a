namespace TaskPattern
{
    /// <summary>
    /// Base summary logger. Both Finalize overloads do nothing here.
    /// </summary>
    public class GeneralTaskSummaryLogger : ITaskSummaryLogger
    {
        public void Finalize(ITaskSummaryLoggerRecord summaryLoggerRecord)
        {
        }

        public virtual void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
        }
    }
}
