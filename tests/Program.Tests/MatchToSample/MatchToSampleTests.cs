using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.MatchToSample
{
    /// <summary>
    /// The MatchToSample battery from data/StandardBatteries, run through BatteryManager on the
    /// start scene and answered with the choices' keys.
    /// </summary>
    [Collection("Unity frame loop")]
    public class MatchToSampleTests
    {
        [Fact]
        public void MatchToSampleBatteryRunsItsBlocksAndLogsEachAnswer()
        {
            StartScene scene = ShippedBattery.Start("MatchToSample", seed: 7);

            // "Same" (key S) on every trial, the third left to time out; the dataset's trials are
            // same, different, same, different, so practice fails and remedial runs.
            int trials = 0;
            for (int step = 0; step < 400 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                GameObject choice = Engine.FindGameObject("MtsChoice1", true);
                if (Ui.Active("MtsResponseContainer") != null && choice.GetComponent<GeneralResponseButton>().IsInteractable)
                {
                    trials++;
                    if (trials == 3) Engine.RunFor(6);
                    else Input.QueueKey(KeyCode.S);
                    continue;
                }
                ShippedBattery.Continue();
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);
            Assert.Empty(Engine.Exceptions);

            List<JsonObject> entries = ShippedBattery.Entries();
            List<JsonObject> trialEntries = entries.Where(x => x["Event"].AsString == "Trial").ToList();
            // Four practice, four remedial and the four assessment trials the stage allows.
            Assert.Equal(12, trialEntries.Count);
            Assert.Equal(trials, trialEntries.Count);
            Assert.Equal(Enumerable.Repeat(new[] { "S", "D", "S", "D" }, 3).SelectMany(x => x),
                trialEntries.Select(x => x["CorrectResponse"].AsString));
            Assert.True(trialEntries[2]["TimedOut"].AsBoolean);
            Assert.Single(trialEntries, x => x["TimedOut"].AsBoolean);
            foreach (JsonObject entry in trialEntries)
            {
                Assert.Equal(entry["TimedOut"].AsBoolean ? "" : "S", entry["Response"].AsString);
                Assert.Equal(entry["Response"].AsString == entry["CorrectResponse"].AsString, entry["IsCorrect"].AsBoolean);
                Assert.Equal(2, entry["Stimulus"].AsJsonArray.Count);
            }

            // One summary a block in the battery log, adding up to the trials.
            List<JsonObject> summaries = entries.Where(x => x["Name"].AsString == "MatchToSample" && x["Data"].IsJsonObject)
                .Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(3, summaries.Count);
            Assert.Equal(trialEntries.Count, summaries.Sum(x => x["TotalTrials"].AsInteger));
            Assert.Equal(trialEntries.Count(x => x["IsCorrect"].AsBoolean), summaries.Sum(x => x["NumCorrect"].AsInteger));
            Assert.Equal(1, summaries.Sum(x => x["NoResponse"].AsInteger));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
