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

        /// <summary>
        /// This as T, or null. Tasks call it through their dynamically typed GeneralTask property,
        /// where the extension method of the same name cannot bind.
        /// </summary>
        public T CastToConcreteType<T>() where T : class
        {
            return this as T;
        }
    }
}
