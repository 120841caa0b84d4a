/*
 * Holds the totals that CoreGiltAccumulator fills in: overall counts plus the same counts for each
 * difficulty level, along with that level's fragmentation.
 */
using System.Collections.Generic;
using UMI.Plugins.GenerationalTaskPattern;

namespace CoreGilt {
    public class CoreGiltAccumulatorOutput : EFMat.EFMatAccumulatorOutput {
        /// <summary>
        /// Value type: code that edits an entry must store it back into the dictionary.
        /// </summary>
        public struct PerDifficultyStats {
            public int totalTrials;
            public int totalCorrect;
            public int totalIncorrect;
            public int totalNoResponse;
            public float fragmentation;
        }
        
        public int totalCorrect;
        public int totalIncorrect;
        public int totalNoResponse;
        public int totalTrials;
        public Dictionary<int, PerDifficultyStats> perDifficultyStats = new Dictionary<int, PerDifficultyStats>();

    }
}
