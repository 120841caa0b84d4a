/*
 * Plain counters filled by the GoNoGo accumulator and read by the summary logger. Navigation
 * counts are kept apart from collectible counts, and TotalAccuracy, from 0 to 1, uses only the
 * collectible counts.
 */
using MoreMountains.Tools;
using _Tasks._EFMat.Shared.Vams;
using TaskPattern;

namespace GoNoGo
{
    public class GoNoGoTaskAccumulatorOutput : ITaskAccumulatorOutput
    {
        public int TotalCorrectCollectibles { get; set; }
        public int TotalIncorrectCollectibles { get; set; }
        public int TotalCollectibleTrials { get; set; }

        public int TotalCorrectNavs { get; set; }
        public int TotalIncorrectNavs { get; set; }
        public int TotalNavTrials { get; set; }

        public int TotalFalseAlarms { get; set; }
        public int TotalCorrectRejections { get; set; }

        public double TotalAccuracy { get; set; }
    }
}
