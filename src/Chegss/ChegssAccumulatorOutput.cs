/*
 * Holds the running trial totals and a per-difficulty breakdown keyed by integer level, which
 * ChegssSummaryLogger turns into JSON rows and threshold metrics.
 */
using EFMat;
using LightJson;
using System.Collections.Generic;
using TaskPattern;
using UnityEngine;

namespace Chegss
{
    public class ChegssAccumulatorOutput : EFMatAccumulatorOutput
    {
        public int totalCorrect = 0;
        public int totalIncorrect = 0;
        public int totalNoResponse = 0;
        public int totalTrials = 0;

        public Dictionary<int, PerDifficultyStats> perDifficultyStats = new Dictionary<int, PerDifficultyStats>();
        
        /// <summary>
        /// This is a struct, so a copy read from the dictionary must be stored back to change the
        /// entry.
        /// </summary>
        public struct PerDifficultyStats
        {
            public int totalTrials;
            public int totalCorrect;
            public int totalIncorrect;
            public int totalNoResponse;
            public float fragmentation;
        }
    }
}
