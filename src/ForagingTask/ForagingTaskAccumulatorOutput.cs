/*
 * Plain counters filled by ForagingTaskAccumulator and read by ForagingTaskSummaryLogger when the
 * summary is written.
 */
using TaskPattern;
using _Tasks._EFMat.Shared.GTP;

namespace ForagingTask
{
    public class ForagingTaskAccumulatorOutput : ITaskAccumulatorOutput
    {
        public int TotalCorrect { get; set; }
        public int TotalIncorrect { get; set; }
        public int TotalTimeouts { get; set; }
        public int TotalTrials { get; set; }
    }
}
