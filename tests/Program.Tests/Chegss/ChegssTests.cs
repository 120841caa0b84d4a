using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.Chegss
{
    /// <summary>
    /// The Chegss battery from data/StandardBatteries, run through BatteryManager on the start
    /// scene and answered with the pictures' keys.
    /// </summary>
    [Collection("Unity frame loop")]
    public class ChegssTests
    {
        [Fact]
        public void ChegssBatteryRunsItsBlocksAndLogsEachAnswer()
        {
            StartScene scene = ShippedBattery.Start("Chegss", seed: 7);

            // The first picture (key A) on every trial, the eighth (the assessment's second, the
            // first with a timeout) left to time out; the words need A, B, A, so practice fails.
            int trials = 0;
            for (int step = 0; step < 400 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                GameObject choice = Engine.FindGameObject("ChegssChoice1", true);
                if (Ui.Active("ChegssResponseContainer") != null && choice.GetComponent<GeneralResponseButton>().IsInteractable)
                {
                    trials++;
                    if (trials == 8) Engine.RunFor(6);
                    else Input.QueueKey(KeyCode.A);
                    continue;
                }
                ShippedBattery.Continue();
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);
            Assert.Empty(Engine.Exceptions);

            List<JsonObject> entries = ShippedBattery.Entries();
            List<JsonObject> trialEntries = entries.Where(x => x["Event"].AsString == "Trial").ToList();
            // Three practice, three remedial and the three assessment trials the stage allows.
            Assert.Equal(9, trialEntries.Count);
            Assert.Equal(trials, trialEntries.Count);
            Assert.Equal(Enumerable.Repeat(new[] { "A", "B", "A" }, 3).SelectMany(x => x),
                trialEntries.Select(x => x["CorrectResponse"].AsString));
            Assert.Equal(Enumerable.Repeat(new[] { "cat", "dog", "cat" }, 3).SelectMany(x => x),
                trialEntries.Select(x => x["StimulusId"].AsString));
            Assert.True(trialEntries[7]["TimedOut"].AsBoolean);
            Assert.Single(trialEntries, x => x["TimedOut"].AsBoolean);
            foreach (JsonObject entry in trialEntries)
            {
                Assert.Equal(entry["TimedOut"].AsBoolean ? "" : "A", entry["Response"].AsString);
                Assert.Equal(entry["Response"].AsString == entry["CorrectResponse"].AsString, entry["IsCorrect"].AsBoolean);
            }

            // One summary a block in the battery log, adding up to the trials.
            List<JsonObject> summaries = entries.Where(x => x["Name"].AsString == "Chegss" && x["Data"].IsJsonObject)
                .Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(3, summaries.Count);
            Assert.Equal(trialEntries.Count, summaries.Sum(x => x["TotalTrials"].AsInteger));
            Assert.Equal(trialEntries.Count(x => x["IsCorrect"].AsBoolean), summaries.Sum(x => x["NumCorrect"].AsInteger));
            Assert.Equal(1, summaries.Sum(x => x["NoResponse"].AsInteger));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
