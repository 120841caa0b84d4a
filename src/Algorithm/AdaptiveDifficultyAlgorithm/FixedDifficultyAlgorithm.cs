/*
 * Supplies an adaptive-difficulty algorithm whose difficulty is just the configured
 * FixedDifficulty, plus three strategies that turn a list of trial values into a trial sequence.
 * FixedDifficultyAlgorithm ignores trial results and inputs and keeps only threshold and isDone,
 * which Initialize resets and SerializeState and DeserializeState carry through a JSON object
 * tagged with type and version. Each behavior implements Transform: Default returns a copy,
 * Shuffled repeats the whole list ValueCopies times in separately shuffled blocks, and Weighted
 * Shuffle repeats each value its own number of times across blocks, with an optional cap on
 * consecutive repeats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Extensions;
using RALNOFEN.Parameters;
using RALNOFEN.Utility;
using JetBrains.Annotations;
using LightJson;
using UnityEngine;

namespace Algorithm.AdaptiveDifficultyAlgorithm
{
    [PropertyChoiceTitle("Fixed Difficulty")]
    public class FixedDifficultyAlgorithm : AdaptiveDifficultyAlgorithmBase, ISerializableAdaptiveDifficultyAlgorithm
    {
        /// <summary>
        /// Reported as the current, minimum and maximum difficulty alike. SerializeState does not
        /// write it, so it comes only from configuration.
        /// </summary>
        [DisplayInputField("FixedDifficulty")]
        public int FixedDifficulty { get; set; }

        /// <summary>
        /// In the shown code these two fields change only in Initialize or when read back from
        /// saved state.
        /// </summary>
        private int threshold;
        private bool isDone;

        public override int Difficulty => FixedDifficulty;
        public override int MinDifficulty => FixedDifficulty;
        public override int MaxDifficulty => FixedDifficulty;
        public override double Threshold => threshold;
        public override bool IsDone => isDone;

        public override void Initialize()
        {
            threshold = 0;
            isDone = false;
        }

        /// <summary>
        /// The result is not used and true is returned on every call.
        /// </summary>
        public override bool SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult result)
        {
            return true;
        }

        public JsonValue SerializeState()
        {
            JsonObject json = new()
            {
                ["type"] = "FixedDifficultyAlgorithm",
                ["version"] = 1,

                ["threshold"] = threshold,
                ["isDone"] = isDone
            };
            return json;
        }

        /// <summary>
        /// The type and version checks run even when difficultyStateOnly is true, so a mismatched
        /// object still throws. With true, no field changes, because FixedDifficulty is not part of
        /// the saved state.
        /// </summary>
        public void DeserializeState(JsonValue json, bool difficultyStateOnly)
        {
            var obj = json.AsJsonObject;
            if (obj == null) throw new Exception("Expected JsonObject");

            if (obj["type"] != "FixedDifficultyAlgorithm")
                throw new Exception($"This json is not for FixedDifficultyAlgorithm");

            if (obj["version"] != 1)
                throw new Exception("FixedDifficultyAlgorithm unknown version: " + (string)json["version"]);

            if (!difficultyStateOnly)
            {
                // A missing key or a value of the wrong JSON type keeps the current field value.
                threshold = obj.ContainsKey("threshold") && json["threshold"].IsInteger
                    ? json["threshold"].AsInteger
                    : threshold;
                isDone = obj.ContainsKey("isDone") && json["isDone"].IsBoolean
                    ? json["isDone"].AsBoolean
                    : isDone;
            }
        }

        public override void ApplyAlgorithmInput(IAdaptiveDifficultyAlgorithm.AdaptiveDifficultyAlgorithmInput algorithmInput)
        {
            
        }
    }

    [PropertyChoiceTitle("Default")]
    public class DefaultFixedDifficultyBehavior : CommonPropertyGroup, IFixedDifficultyAlgorithmBehavior
    {
        public List<int> Transform(List<int> originalTrials)
        {
            // A new list is returned, so callers can change it without touching the input.
            return originalTrials.ToList();
        }
    }

    [PropertyChoiceTitle("Shuffled")]
    [IntFieldDisplay("ValueCopies", "Value Copies", 12, 1, Int32.MaxValue)]
    [IntFieldDisplay("NumShuffleBlocks", "Number of Shuffle Blocks", 1)]
    public class ShuffledFixedSequenceDifficultyBehavior : CommonPropertyGroup, IFixedDifficultyAlgorithmBehavior
    {
        [DisplayInputField("ValueCopies")]
        public int ValueCopies { get; set; }

        [DisplayInputField("NumShuffleBlocks")]
        public int NumShuffleBlocks { get; set; }

        public List<int> Transform(List<int> originalTrials)
        {
            if (ValueCopies < 1)
                throw new Exception($"SampleCopies must be >= 1: {ValueCopies}");
            
            if (NumShuffleBlocks < 1)
                throw new Exception($"NumShuffleBlocks must be >= 1: {NumShuffleBlocks}");
            
            if (originalTrials == null)
                throw new ArgumentException("[ShuffledFixedSequenceDifficultyBehavior] Parsed Values are null.");
            
            // The clamp keeps every block at one or more copies. With ValueCopies 3 and
            // NumShuffleBlocks 10, only 3 blocks are made.
            int numBlocks = Math.Clamp(NumShuffleBlocks, 1, ValueCopies);

            int baseChunk = ValueCopies / numBlocks;
            int remainder = ValueCopies % numBlocks;

            int acc = 0;
    
            // Every value in originalTrials ends up exactly ValueCopies times in total, so this
            // capacity is the final size.
            List<int> finalTrials = new List<int>(originalTrials.Count * ValueCopies);

            for (int block = 0; block < numBlocks; block++)
            {
                int currentBlockTotalValueCount = baseChunk;
        
                // Euclidean Division in order to distribute the remainder evenly with as less "positional" bias
                acc += remainder; 
                // Example: ValueCopies 12 with 5 blocks gives baseChunk 2 and remainder 2. acc
                // runs 2, 4, 6→1, 3, 5→0, so the block sizes are 2, 2, 3, 2, 3, which sum to 12.
                if (acc >= numBlocks)
                {
                    currentBlockTotalValueCount++;
                    acc -= numBlocks;
                }

                // Final List for current shuffle block
                List<int> blockList = new List<int>(originalTrials.Count * currentBlockTotalValueCount);
                for (int j = 0; j < currentBlockTotalValueCount; j++)
                    blockList.AddRange(originalTrials);

                // Shuffling happens within a block only, so values never cross block boundaries
                // and each block holds whole copies of the list.
                blockList.Shuffle();
                
                finalTrials.AddRange(blockList);
            }

            return finalTrials;
        }
    }

    [PropertyChoiceTitle("Weighted Shuffle")]
    [MultiLineStringFieldDisplay("ValueCopies", "Value Copies", "5, 12, 12, 12, 12, 12")] // This should equal the number of FixedDifficulties
    [IntFieldDisplay("NumShuffleBlocks", "Number of Shuffle Blocks", 1)]
    [IntFieldDisplay("MaxRepeatRun", "Max Repeat Run", 3, 0, Int32.MaxValue)]
    public class WeightedShuffleFixedSequenceDifficultyBehavior : CommonPropertyGroup, IFixedDifficultyAlgorithmBehavior
    {
        [DisplayInputField("ValueCopies")]
        public string ValueCopies { get; set; }

        [DisplayInputField("NumShuffleBlocks")]
        public int NumShuffleBlocks { get; set; }
        
        [DisplayInputField("MaxRepeatRun")]
        public int MaxRepeatRun { get; set; } // 0 = off

        public List<int> Transform(List<int> originalTrials)
        {
            if (NumShuffleBlocks < 1)
                throw new Exception($"NumShuffleBlocks must be >= 1: {NumShuffleBlocks}");
            
            if (originalTrials == null)
                throw new ArgumentException("[WeightedShuffleFixedSequenceDifficultyBehavior] Parsed Values are null.");

            List<int> valueCopies;
            try
            {
                // Spaces around entries are trimmed. Any entry that fails int.Parse, such as an
                // empty entry from a trailing comma, is reported as the ArgumentException below.
                valueCopies = ValueCopies
                    .Split(',')
                    .Select(s => int.Parse(s.Trim()))
                    .ToList();
            }
            catch
            {
                throw new ArgumentException("[WeightedShuffleFixedSequenceDifficultyBehavior] Invalid value copies' string: " + ValueCopies);
            }

            // Entry i of ValueCopies sets how many times originalTrials[i] appears overall.
            if (originalTrials.Count != valueCopies.Count)
                throw new Exception($"Values and ValueCopies must have the same number of entries.");

            // Per-value distribution across blocks
            // Keep memory low. No arrays in jagged [oValues.count][numShuffleBlocks]
            List<List<int>> distributions = new List<List<int>>(originalTrials.Count);

            for (int i = 0; i < originalTrials.Count; i++)
            {
                // Example: 5 copies over 3 blocks gives baseChunk 1 and remainder 2, so the row is
                // [2, 2, 1]. The row is shuffled next so the extra copies fall in random blocks
                // rather than always the first ones. The row still sums to 5.
                int baseChunk = valueCopies[i] / NumShuffleBlocks;
                int remainder = valueCopies[i] % NumShuffleBlocks;

                List<int> rowBlocks = new List<int>(NumShuffleBlocks);
                for (int j = 0; j < NumShuffleBlocks; j++)
                {
                    int count = baseChunk;
                    if (j < remainder)
                        count++;

                    rowBlocks.Add(count);
                }

                rowBlocks.Shuffle();
                distributions.Add(rowBlocks);
            }

            // Final List
            List<int> finalTrials = new List<int>(valueCopies.Sum());

            // The builder of the final trial sequence
            for (int j = 0; j < NumShuffleBlocks; j++)
            {
                List<int> blockItems = new List<int>(originalTrials.Count);

                for (int i = 0; i < originalTrials.Count; i++)
                {
                    // distributions[i][j] is how many copies of value i go into block j.
                    int currentCopies = distributions[i][j];

                    for (int k = 0; k < currentCopies; k++)
                        blockItems.Add(originalTrials[i]);
                }

                // Shuffle but avoid runs > MaxRepeatRun
                if (MaxRepeatRun > 0 && MaxRepeatRun < blockItems.Count)
                {
                    const int maxAttempts = 1000;

                    // The block is reshuffled up to maxAttempts times until HasExcessiveRun
                    // reports no run longer than MaxRepeatRun. If every attempt fails, the last
                    // shuffle is kept and a warning is logged, so the cap is best effort. A block
                    // mostly made of one value may never meet it. The enclosing check skips this
                    // when the cap is 0 or the block has no more items than the cap, since no run
                    // could exceed it.
                    for (int attempt = 0; attempt < maxAttempts; attempt++)
                    {
                        blockItems.Shuffle();
                        if (!HasExcessiveRun(blockItems, MaxRepeatRun))
                            break;
                        if (attempt == maxAttempts - 1)
                            UnityEngine.Debug.LogWarning("Could not eliminate consecutive repeats after max attempts.");
                    }
                }
                else
                    blockItems.Shuffle();

                // Blocks are appended in order, so the totals from distributions are kept for each
                // block position.
                finalTrials.AddRange(blockItems);
            }

            return finalTrials;
        }

        /// <summary>
        /// Tracks the length of the current run of equal neighbours. Example: [4, 4, 4, 7] with
        /// maxRun 2 reaches a run of 3 at index 2 and returns true. An empty or one-item list
        /// returns false.
        /// </summary>
        private static bool HasExcessiveRun(List<int> list, int maxRun)
        {
            int runLength = 1;
            for (int i = 1; i < list.Count; i++)
            {
                runLength = list[i] == list[i - 1] ? runLength + 1 : 1;
                if (runLength > maxRun) return true;
            }

            return false;
        }
    }
}
