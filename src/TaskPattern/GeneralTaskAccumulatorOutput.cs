/*
 * Accumulator output type with no data; its constructor does nothing.
 */
namespace TaskPattern
{
    public class GeneralTaskAccumulatorOutput : ITaskAccumulatorOutput
    {
        public GeneralTaskAccumulatorOutput() {
            
        }
    }
}
