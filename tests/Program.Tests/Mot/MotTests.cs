using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.Mot
{
    /// <summary>
    /// The Mot battery from data/StandardBatteries, run through BatteryManager on the start scene
    /// and answered by its target / distractor buttons.
    /// </summary>
    [Collection("Unity frame loop")]
    public class MotTests
    {
        [Fact]
        public void MotBatteryRunsPracticeRemedialAndAssessmentAndLogsEachAnswer()
        {
            StartScene scene = ShippedBattery.Start("Mot", seed: 7);

            // "Target" on every trial but the first, which is left to time out: with the second
            // practice trial's non-target dot that fails practice, so remedial runs.
            int trials = 0;
            for (int step = 0; step < 400 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                if (Engine.GameObjects.Any(x => x.name == "MotResponseContainer" && x.activeInHierarchy))
                {
                    trials++;
                    if (trials == 1) Engine.RunFor(11);
                    else Input.QueueClick(Engine.FindGameObject("MotTargetButton", false));
                    continue;
                }
                GameObject next = new[] { "MotReadyButton", "continueButton" }
                    .Select(x => Engine.GameObjects.FirstOrDefault(g => g.name == x && g.activeInHierarchy)).FirstOrDefault(x => x != null);
                if (next != null) Input.QueueClick(next);
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);
            Assert.Empty(Engine.Exceptions);

            List<JsonObject> entries = ShippedBattery.Entries();
            List<JsonObject> trialEntries = entries.Where(x => x["Event"].AsString == "Trial").ToList();
            // Two practice, two remedial and the four assessment trials.
            Assert.Equal(8, trialEntries.Count);
            Assert.Equal(trials, trialEntries.Count);
            Assert.Equal(new[] { 1, 2 }, trialEntries.Take(2).Select(x => x["NTargetsToTrack"].AsInteger));
            Assert.True(trialEntries[0]["TimedOut"].AsBoolean);
            Assert.Single(trialEntries, x => x["TimedOut"].AsBoolean);
            foreach (JsonObject entry in trialEntries.Skip(1))
            {
                Assert.Equal("Target", entry["ResponseKey"].AsString);
                Assert.Equal(entry["GreyDot"].AsString == "Target", entry["ResponseCorrect"].AsBoolean);
            }
            Assert.False(trialEntries[0]["ResponseCorrect"].AsBoolean);

            // One summary a block in the battery log, adding up to the trials.
            List<JsonObject> summaries = entries.Where(x => x["Name"].AsString == "Mot" && x["Data"].IsJsonObject)
                .Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(3, summaries.Count);
            Assert.Equal(trialEntries.Count, summaries.Sum(x => x["TotalTrials"].AsInteger));
            Assert.Equal(trialEntries.Count(x => x["ResponseCorrect"].AsBoolean), summaries.Sum(x => x["NumCorrect"].AsInteger));
            Assert.Equal(1, summaries.Sum(x => x["NoResponse"].AsInteger));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
