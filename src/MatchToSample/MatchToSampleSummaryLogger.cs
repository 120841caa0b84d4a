/*
 * Writes the end-of-run summary log. Per-level stats become a JSON array with accuracy. Levels 2
 * to 8 are then walked in order to find line thresholds and letter thresholds at 60% and 80%
 * accuracy goals. Everything goes into one battery log record with the overall totals and start
 * and end times.
 */
using LightJson;
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace MatchToSample
{
    public class MatchToSampleSummaryLogger : EFMat.EFMatSummaryLogger
    {
        public override void Finalize(TaskPattern.ITaskAccumulatorOutput accumulatorOutput)
        {

            var output = accumulatorOutput as MatchToSampleAccumulatorOutput;

            JsonArray dataPerDifficulty = new JsonArray();
            foreach (var (difficultyLevel, stats) in output.perDifficultyStats)
            {
                // This is double division, so a level with zero trials gives NaN rather than
                // throwing.
                double accuracy = ((double)stats.totalCorrect) / ((double)stats.totalTrials);

                dataPerDifficulty.Add(new JsonObject()
                {
                    { "Difficulty", difficultyLevel},
                    { "Fragmentation", stats.fragmentation},
                    { "TotalTrials",  stats.totalTrials},
                    { "NumCorrect", stats.totalCorrect},
                    { "NumIncorrect",  stats.totalIncorrect},
                    { "NoResponse",  stats.totalNoResponse},
                    { "Accuracy",  accuracy},
                });
            }

            // thresholds hold only while every level up to that point reaches the accuracy goal
            double thresholdByLine60 = 1.0;
            // Starting at 1.0 means the threshold stays 1.0 if no level passes.
            double thresholdByLine80 = 1.0;
            double letterSum60 = 0.0;
            double letterSum80 = 0.0;
            bool passing60 = true;
            bool passing80 = true;
            // Levels run 2 through 8 in ascending order. A missing level is skipped without
            // breaking the pass chain.
            for (int level = 2; level < 9; level++)
            {
                if (output.perDifficultyStats.TryGetValue(level, out var levelStats))
                {
                    double weight = 0.25;
                    double levelAccuracy = ((double)levelStats.totalCorrect) / ((double)levelStats.totalTrials);
                    // Fragmentation is stored as a percent, so 40 becomes 0.4.
                    double levelFragmentation = levelStats.fragmentation / 100.0;
                    // The 1e-9 tolerance lets an accuracy that computes to just under 0.6 still
                    // pass. Because of &=, one failing level stops every later level from
                    // counting. Example: level 2 has accuracy 1.0 and fragmentation 80, level 3
                    // has 0.7 and 60, level 4 has 0.5 and 40. For the 60% goal this gives a
                    // threshold of 0.6 and a sum of 0.425. For the 80% goal it gives 0.8 and 0.25.
                    passing60 &= levelAccuracy + 1e-9 >= 0.6;
                    passing80 &= levelAccuracy + 1e-9 >= 0.8;
                    if (passing60)
                    {
                        // Math.Min keeps the lowest fragmentation among the levels that passed in
                        // a row.
                        thresholdByLine60 = Math.Min(levelFragmentation, thresholdByLine60);
                        letterSum60 += weight * levelAccuracy;
                    }
                    if (passing80)
                    {
                        thresholdByLine80 = Math.Min(levelFragmentation, thresholdByLine80);
                        letterSum80 += weight * levelAccuracy;
                    }
                }
            }

            BatteryLog log = LogManager.GetBatteryLog();
            // The letter threshold is 1 divided by 10 raised to the weighted sum: a sum of 0.25
            // gives about 0.562, and a sum of 0 gives 1.0. Overall accuracy is NaN when
            // totalTrials is zero.
            log.LogJsonObject(logName, startTime,
            new JsonObject()
            {
                { "Parameters", serializedScriptContext },
                { "TotalTrials",  output.totalTrials},
                { "NumCorrect",  output.totalCorrect},
                { "NumIncorrect",  output.totalIncorrect},
                { "NoResponse",  output.totalNoResponse},
                { "Accuracy",  (double)output.totalCorrect /(double) output.totalTrials},
                { "DataPerDifficulty",  dataPerDifficulty},
                { "ThresholdByLine60", thresholdByLine60},
                { "ThresholdByLine80", thresholdByLine80},
                { "ThresholdByLetter60",1.0/Math.Pow(10,letterSum60)},
                { "ThresholdByLetter80",1.0/Math.Pow(10,letterSum80)},
                { "StartTime",startTime },
                { "EndTime",RALNOFEN.Utility.Epoch.Time },
                { "EndDate", $"{DateTime.UtcNow.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture)} UTC" }
            });
            }
    }
}
