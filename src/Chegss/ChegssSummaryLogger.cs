/*
 * Turns the accumulated Chegss totals into one JSON summary in the battery log. It holds overall
 * counts and accuracy, a row per difficulty level, and threshold metrics computed from levels 2
 * through 8.
 */
using RALNOFEN.Utility;
using EFMat;
using System.Linq;
using System;
using LightJson;

namespace Chegss
{
    public class ChegssSummaryLogger : EFMatSummaryLogger
    {
        public override void Finalize(TaskPattern.ITaskAccumulatorOutput accumulatorOutput)
        {
            var chegssOutput = accumulatorOutput as ChegssAccumulatorOutput;

            var perDifficultyData = new JsonArray();
            // Rows follow the dictionary's enumeration order and are not sorted by level.
            foreach (var (level, stats) in chegssOutput.perDifficultyStats)
            {
                int difficulty = level;
                int totalTrials = stats.totalTrials, totalCorrect = stats.totalCorrect, totalIncorrect = stats.totalIncorrect, totalNoResponse = stats.totalNoResponse;
                float fragmentation = stats.fragmentation;
                var accuracy = (double)totalCorrect / totalTrials;

                perDifficultyData.Add(
                    new JsonObject()
                    {
                        ["Difficulty"] = difficulty,
                        ["Fragmentation"] = fragmentation,
                        ["TotalTrials"] = totalTrials,
                        ["NumCorrect"] = totalCorrect,
                        ["NumIncorrect"] = totalIncorrect,
                        ["NoResponse"] = totalNoResponse,
                        ["Accuracy"] = accuracy,
                    }
                );
            }

            #region Threshold Metrics

            // Line thresholds start at 1.0 and can only shrink through Math.Min. Letter sums start
            // at 0.0 and can only grow.
            double lineThreshold60 = 1.0,
                lineThreshold80 = 1.0,
                letterThreshold60 = 0.0,
                letterThreshold80 = 0.0;
            // These flags latch: once any present level falls below the bar, no later level
            // updates that threshold.
            bool threshold60Met = true, threshold80Met = true;

            // Levels run upward from 2 to 8. A missing level is skipped and does not clear the
            // flags.
            for (int level = 2; level < 9; level++)
            {
                if (chegssOutput.perDifficultyStats.TryGetValue(level, out var stats))
                {
                    double difficulty = 0.25;
                    // Calculate the accuracy as before
                    double accuracy = (double)stats.totalCorrect / stats.totalTrials;

                    // Normalize the fragmentation value between 0 and 1
                    double normFragmentation = stats.fragmentation / 100.0;

                    // The 1e-9 tolerance absorbs floating-point rounding for an accuracy right at
                    // the bar.
                    threshold60Met &= accuracy + 1e-9 >= 0.6;
                    threshold80Met &= accuracy + 1e-9 >= 0.8;

                    if (threshold60Met)
                    {
                        // Example: levels 2 and 3 pass with accuracies 0.8 and 0.6 and
                        // fragmentation 40 and 30. lineThreshold60 then ends at 0.30, and
                        // letterThreshold60 at 0.25*0.8 + 0.25*0.6 = 0.35.
                        lineThreshold60 = Math.Min(normFragmentation, lineThreshold60);
                        letterThreshold60 += (difficulty * accuracy);
                    }

                    if (threshold80Met)
                    {
                        lineThreshold80 = Math.Min(normFragmentation, lineThreshold80);
                        letterThreshold80 += (difficulty * accuracy);
                    }
                }
            }

            #endregion

            var log = LogManager.GetBatteryLog();
            // Letter thresholds are reported as 10 to the minus sum, so the 0.35 above gives about
            // 0.447, and with no passing level they stay 1.0. EndDate uses the invariant culture,
            // so its format does not depend on the device locale.
            log.LogJsonObject(logName, startTime, new JsonObject()
            {
                ["Parameters"] = serializedScriptContext,
                ["TotalTrials"] = chegssOutput.totalTrials,
                ["NumCorrect"] = chegssOutput.totalCorrect,
                ["NumIncorrect"] = chegssOutput.totalIncorrect,
                ["NoResponse"] = chegssOutput.totalNoResponse,
                ["Accuracy"] = ((double)chegssOutput.totalCorrect / chegssOutput.totalTrials),
                ["DataPerDifficulty"] = perDifficultyData,
                ["ThresholdByLine60"] = lineThreshold60,
                ["ThresholdByLine80"] = lineThreshold80,
                ["ThresholdByLetter60"] = 1.0 / Math.Pow(10, letterThreshold60),
                ["ThresholdByLetter80"] = 1.0 / Math.Pow(10, letterThreshold80),
                ["StartTime"] = startTime,
                ["EndTime"] = Epoch.Time,
                ["EndDate"] = DateTime.UtcNow.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + " UTC",
            });
        }
    }
}
