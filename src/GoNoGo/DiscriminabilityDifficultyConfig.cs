/*
 * Turns three comma-separated strings, each holding one value per difficulty level, into a cached
 * list of per-level settings and returns one level on request. GetLevel parses all three strings
 * on its first call only, so later edits to the string properties are not picked up. The level
 * count is the longest list's length, a shorter list repeats its last value, and out-of-range
 * requests are clamped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using UnityEngine;

namespace GoNoGo
{
    [PropertyChoiceTitle(title: "Discriminability Difficulty Config", category: "DiscriminabilityDifficultyConfig")]
    [StringFieldDisplay(nameof(MaxWallWidthByDifficulty), "Max Wall Width By Difficulty", "4, 3, 2, 1")]
    [StringFieldDisplay(nameof(LowDiscriminabilityObstacleChanceByDifficulty), "Low Discriminability Obstacle Chance By Difficulty", "0, 0.2, 0.4, 0.6")]
    [StringFieldDisplay(nameof(LaneArrowsAlphaByDifficulty), "Lane Arrows Alpha By Difficulty", "0.6, 0.4, 0.2, 0.1")]
    public class DiscriminabilityDifficultyConfig : CommonPropertyGroup
    {
        [DisplayInputField(nameof(MaxWallWidthByDifficulty))]
        public string MaxWallWidthByDifficulty { get; set; }

        [DisplayInputField(nameof(LowDiscriminabilityObstacleChanceByDifficulty))]
        public string LowDiscriminabilityObstacleChanceByDifficulty { get; set; }
        [DisplayInputField(nameof(LaneArrowsAlphaByDifficulty))]
        public string LaneArrowsAlphaByDifficulty { get; set; }

        private List<DiscriminabilityDifficultyLevel> levels;
        public DiscriminabilityDifficultyLevel GetLevel(int level)
        {
            if (levels == null)
            {
                // int.Parse and float.Parse throw on any blank or non-numeric entry, such as the
                // empty entry after a trailing comma. float.Parse uses the current culture's
                // decimal separator.
                List<int> maxWall = MaxWallWidthByDifficulty.Split(",").Select(x => x.Trim()).Select(x => int.Parse(x)).ToList();
                List<float> lowDiscriminabilityChance = LowDiscriminabilityObstacleChanceByDifficulty.Split(",").Select(x => x.Trim()).Select(x => float.Parse(x)).ToList();
                List<float> alphaChange = LaneArrowsAlphaByDifficulty.Split(",").Select(x => x.Trim()).Select(x => float.Parse(x)).ToList();

                // This holds the largest count, not the smallest. With four entries in two lists
                // and two in the third, four levels are built, and levels three and four reuse the
                // short list's second value through the clamp below.
                int lowest = Mathf.Max(maxWall.Count, Mathf.Max(lowDiscriminabilityChance.Count, alphaChange.Count));
                levels = new List<DiscriminabilityDifficultyLevel>();
                for (int i = 0; i < lowest; i++)
                {
                    levels.Add(new DiscriminabilityDifficultyLevel
                    {
                        Level = i + 1,
                        MaxWallWidth = maxWall[Mathf.Clamp(i, 0, maxWall.Count - 1)],
                        LowDiscriminabilityObstacleChance = lowDiscriminabilityChance[Mathf.Clamp(i, 0, lowDiscriminabilityChance.Count - 1)],
                        LaneArrowsAlpha = alphaChange[Mathf.Clamp(i, 0, alphaChange.Count - 1)]
                    });
                }
            }

            // Levels are one-based, so level 1 reads index 0. Level 0 or below returns the first
            // entry, and with four levels a request for level 7 returns level 4.
            return levels[Mathf.Clamp(level - 1, 0, levels.Count - 1)];
        }
    }

    /// <summary>
    /// Value-type copy of one difficulty step. Level is the one-based position it was built at.
    /// </summary>
    public struct DiscriminabilityDifficultyLevel
    {
        public int Level { get; set; }
        public int MaxWallWidth { get; set; }
        public float LowDiscriminabilityObstacleChance { get; set; }
        public float LaneArrowsAlpha { get; set; }
    }
}
