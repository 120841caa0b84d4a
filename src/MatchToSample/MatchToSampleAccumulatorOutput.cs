/*
 * Holds run totals for correct, incorrect and no-response trials, plus per-difficulty stats that
 * the summary logger reads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MatchToSample
{
    public class MatchToSampleAccumulatorOutput : EFMat.EFMatAccumulatorOutput
    {
        public int totalCorrect;
        public int totalIncorrect;
        public int totalNoResponse;
        public int totalTrials;
        /// <summary>
        /// Keyed by difficulty level. The values are structs, so changing one means copying it out,
        /// editing it and storing it back.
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
