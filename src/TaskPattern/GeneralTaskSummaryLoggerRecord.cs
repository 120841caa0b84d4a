/*
 * Summary logger record that carries one accumulator output as a field.
 */
namespace TaskPattern
{
    public class GeneralTaskSummaryLoggerRecord : ITaskSummaryLoggerRecord
    {
        public ITaskAccumulatorOutput accumulatorOutput;
    }
}
