/*
 * Builds the end-of-run summary from the accumulator and writes it as one JSON object to the
 * battery log. It holds per-difficulty counts and accuracy, overall totals, and crowding
 * thresholds at the 60% and 80% criteria. The thresholds scan difficulties 2 to 8 in order. A
 * criterion stays met only while every difficulty present so far reaches it, and only those
 * difficulties add to its thresholds.
 */
using System;
using RALNOFEN.Utility;
using EFMat;
using LightJson;
using TaskPattern;
using UnityEngine;
using System.Globalization;

namespace CoreEVT
{
    /// <summary>
    /// The CoreEVT task-specific summary logger.
    /// </summary>
    public class CoreEVTSummaryLogger : EFMatSummaryLogger
    {

        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            // The as cast gives null for any other accumulator output type, and the loop below
            // would then throw NullReferenceException.
            var output = accumulatorOutput as CoreEVTAccumulatorOutput;

            var perDifficultyStats = new JsonArray();

            // Compute per-difficulty stats.
            foreach (var (difficulty, stats) in output.perDifficultyStats)
            {
                // Dividing as double means a difficulty with zero trials gives NaN (0/0) instead
                // of throwing.
                var accuracy = (double)stats.totalCorrect / stats.totalTrials;
                perDifficultyStats.Add(new JsonObject
                {
                    {"Difficulty", difficulty},
                    {"Fragmentation", stats.fragmentation},
                    {"TotalTrials", stats.totalTrials},
                    {"NumCorrect", stats.totalCorrect},
                    {"NumIncorrect", stats.totalIncorrect},
                    {"NoResponse", stats.totalNoResponse},
                    {"Accuracy", accuracy}
                });
            }

            /* Compute two thresholds, "by line" and "by letter",
             * at the 60% and 80% accuracy criteria.
             */
            var lineThreshold60 = 1.0;
            // Line thresholds start at 1.0 and take the minimum of fragmentation/100, so a
            // fragmentation of 40 becomes 0.4.
            var lineThreshold80 = 1.0;
            // Letter factors start at 0, so failing already at difficulty 2 yields a letter
            // threshold of 1/10^0 = 1.
            var letterThresholdFactor60 = 0.0;
            var letterThresholdFactor80 = 0.0;
            bool crowding60, crowding80;
            crowding60 = crowding80 = true;

            // A difficulty with no stats is skipped without breaking the chain of criteria.
            for (var difficulty = 2; difficulty <= 8; difficulty++)
            {
                if (output.perDifficultyStats.TryGetValue(difficulty, out var stats))
                {
                    var p_testSpacing = 0.25;
                    var accuracy = (double)stats.totalCorrect / stats.totalTrials;
                    var fragmentation = stats.fragmentation / 100.0;

                    // The 1e-9 tolerance keeps an exact 0.6 (e.g. 3/5) from failing by rounding.
                    // Once a criterion is false it stays false for all later difficulties.
                    crowding60 = crowding60 && ((accuracy + 1e-9) >= 0.6);
                    crowding80 = crowding80 && ((accuracy + 1e-9) >= 0.8);

                    if (crowding60)
                    {
                        lineThreshold60 = Math.Min(fragmentation, lineThreshold60);
                        letterThresholdFactor60 += p_testSpacing * accuracy;
                    }
                    if (crowding80)
                    {
                        lineThreshold80 = Math.Min(fragmentation, lineThreshold80);
                        letterThresholdFactor80 += p_testSpacing * accuracy;
                    }
                }
            }

            /* The test spacing (0.25 on a log scale) is multiplied by the
             * accuracy at each difficulty that stays above criterion. The
             * letter-based threshold is the inverse on the log scale
             * (1 / 10^logSpacing).
             */

            LogManager.GetBatteryLog().LogJsonObject(
                logName,
                startTime,
                new JsonObject
                {
                    { "Parameters", serializedScriptContext },
                    { "TotalTrials", output.totalTrials },
                    { "NumCorrect", output.totalCorrect },
                    { "NumIncorrect", output.totalIncorrect },
                    { "NoResponse", output.totalNoResponse },
                    { "Accuracy", (double)output.totalCorrect / output.totalTrials },
                    { "DataPerDifficulty", perDifficultyStats },
                    { "ThresholdByLine60", lineThreshold60 },
                    { "ThresholdByLine80", lineThreshold80 },
                    { "ThresholdByLetter60", 1 / Math.Pow(10, letterThresholdFactor60) },
                    { "ThresholdByLetter80", 1 / Math.Pow(10, letterThresholdFactor80) },
                    { "StartTime", startTime },
                    { "EndTime", Epoch.Time },
                    { "EndDate", $"{DateTime.UtcNow.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture)} UTC" },
                });
        }
    }
}
