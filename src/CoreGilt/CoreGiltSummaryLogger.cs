/*
 * Writes one summary record to the battery log from the accumulated counts. It includes
 * per-difficulty results and threshold values derived from the difficulty levels passed in order.
 * Accuracy is correct divided by total trials, both overall and for each level.
 */
using System;
using System.Globalization;
using RALNOFEN.Incognito;
using RALNOFEN.Log;
using RALNOFEN.Utility;
using LightJson;
using UnityEngine;

namespace CoreGilt {
    public class CoreGiltSummaryLogger : EFMat.EFMatSummaryLogger {
        public override void Finalize(TaskPattern.ITaskAccumulatorOutput accumulatorOutput) {
            // Put any values you want in the logs in the constructor here
            CoreGiltAccumulatorOutput output = accumulatorOutput as CoreGiltAccumulatorOutput;

            // Lists one entry for each difficulty seen, in the dictionary's enumeration order.
            JsonArray difficultyResults = new JsonArray();
            foreach (var (k, stats) in output.perDifficultyStats) {
                int difficulty = k;
                double accuracy = (double)stats.totalCorrect / (double)stats.totalTrials;
                difficultyResults.Add(new JsonObject {
                    {"Difficulty", difficulty},
                    {"Fragmentation", stats.fragmentation},
                    {"TotalTrials", stats.totalTrials},
                    {"NumCorrect", stats.totalCorrect},
                    {"NumIncorrect", stats.totalIncorrect},
                    {"NoResponse", stats.totalNoResponse},
                    {"Accuracy", accuracy},
                });
            }

            // Line thresholds start at 1.0 and can only drop to the lowest passing fragmentation;
            // letter sums start at 0 and grow by 0.25 times each passing level's accuracy.
            double thresholdByLine60 = 1.0f;
            double thresholdByLine80 = 1.0f;
            double thresholdByLetter60 = 0.0;
            double thresholdByLetter80 = 0.0;
            bool passed60 = true;
            bool passed80 = true;
            // Only difficulties 2 to 8 are scored, in ascending order; a level with no trials is
            // skipped without affecting the pass flags.
            for (int i = 2; i < 9; i++) {
                if (output.perDifficultyStats.TryGetValue(i, out var stats)) {
                    double adjustmentFactor = 0.25f;
                    double accuracy = (double)stats.totalCorrect / (double)stats.totalTrials;
                    // Fragmentation is stored as a percentage and scaled to 0 to 1 here, for
                    // example 40 becomes 0.4.
                    double fragmentation = stats.fragmentation / 100.0;
                    // The flags use &=, so once any level falls below the cutoff, that level and
                    // all higher ones stop counting. The 1e-9 margin lets an accuracy of exactly
                    // 0.6 or 0.8 pass despite floating-point rounding.
                    passed60 &= accuracy + 0.000000001 >= 0.6;
                    passed80 &= accuracy + 0.000000001 >= 0.8;
                    if (passed60) {
                        thresholdByLine60 = Math.Min(fragmentation, thresholdByLine60);
                        // Example: levels 2 and 3 passing with accuracy 1.0 and 0.8 give a sum of
                        // 0.25 + 0.2 = 0.45.
                        thresholdByLetter60 += adjustmentFactor * accuracy;
                    }
                    
                    if (passed80) {
                        thresholdByLine80 = Math.Min(fragmentation, thresholdByLine80);
                        thresholdByLetter80 += adjustmentFactor * accuracy;
                    }
                }
            }

            BatteryLog log = LogManager.GetBatteryLog();
            // Letter thresholds are reported as 1 / 10^sum; the 0.45 sum above gives about 0.355,
            // and a sum of 0 gives 1.0. The overall accuracy divides by totalTrials as it stands.
            log.LogJsonObject(logName, startTime, new JsonObject {
                {"Parameters", serializedScriptContext},
                {"TotalTrials", output.totalTrials},
                {"NumCorrect", output.totalCorrect},
                {"NumIncorrect", output.totalIncorrect},
                {"NoResponse", output.totalNoResponse},
                {"Accuracy", (double)output.totalCorrect/(double)output.totalTrials},
                {"DataPerDifficulty", difficultyResults},
                {"ThresholdByLine60", thresholdByLine60},
                {"ThresholdByLine80", thresholdByLine80},
                {"ThresholdByLetter60", 1.0 / Math.Pow(10.0f, thresholdByLetter60)},
                {"ThresholdByLetter80", 1.0 / Math.Pow(10.0f, thresholdByLetter80)},
                {"StartTime", startTime},
                {"EndTime", Epoch.Time},
                {"EndDate", DateTime.UtcNow.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " UTC"}
            });
        }
    }
}
