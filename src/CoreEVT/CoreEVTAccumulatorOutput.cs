/*
 * Running counters filled by the accumulator for each trial, plus a per-difficulty table of the
 * same counters and a fragmentation value, keyed by an int level.
 */
using System.Collections.Generic;
using EFMat;

namespace CoreEVT
{
    public class CoreEVTAccumulatorOutput : EFMatAccumulatorOutput
    {
        // Total trials per response types
        public int totalCorrect;
        public int totalIncorrect;
        public int totalNoResponse;
        public int totalTrials;
        /// <summary>
        /// Starts empty. PerDifficultyStats is a struct, so reading an entry gives a copy and any
        /// change must be written back to the dictionary.
        /// </summary>
        public Dictionary<int, PerDifficultyStats> perDifficultyStats = new Dictionary<int, PerDifficultyStats>();

        public struct PerDifficultyStats {
            public int totalTrials;
            public int totalCorrect;
            public int totalIncorrect;
            public int totalNoResponse;
            public float fragmentation;
        }
    }
}
