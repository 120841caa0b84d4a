/*
 * Plain counters that the accumulator fills and the summary logger serializes.
 */
using TaskPattern;

namespace DirectionTask
{
    public class DirectionTaskAccumulatorOutput : ITaskAccumulatorOutput
    {
        public int TotalCorrect { get; set; }
        public int TotalIncorrect { get; set; }
        public int TotalTimeouts { get; set; }
        public int TotalTrials { get; set; }
    }
}
