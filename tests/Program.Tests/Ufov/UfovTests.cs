using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.Ufov
{
    /// <summary>
    /// The Ufov battery from data/StandardBatteries, run through BatteryManager on the start scene:
    /// each trial is started by its tap, answered by a focus button and a spoke line.
    /// </summary>
    [Collection("Unity frame loop")]
    public class UfovTests
    {
        private static List<GameObject> Active(string name) =>
            Engine.GameObjects.Where(x => x.name == name && x.activeInHierarchy).ToList();

        [Fact]
        public void UfovBatteryRunsPracticeRemedialAndAssessmentAndLogsEachAnswer()
        {
            StartScene scene = ShippedBattery.Start("Ufov", seed: 7);

            // Focus "long" and spoke 7 on every trial, the fifth left to time out. Practice's
            // targets are spokes 0, 2 and 6, so practice fails and remedial runs.
            int trials = 0;
            for (int step = 0; step < 600 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                Button focus = Ui.ActiveButton("FocusLong");
                if (focus != null)
                {
                    trials++;
                    if (trials == 5)
                    {
                        Engine.RunFor(11);
                        continue;
                    }
                    Input.QueueClick(focus.gameObject);
                    scene.Settle(1);
                    List<GameObject> lines = Active("SpokeLine");
                    Assert.Equal(8, lines.Count);
                    Input.QueueClick(lines[7]);
                    continue;
                }
                GameObject next = new[] { "UfovTapToStart", "UfovReadyButton", "Continue", "continueButton" }
                    .Select(Ui.Active).FirstOrDefault(x => x != null);
                if (next != null) Input.QueueClick(next);
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);

            List<JsonObject> entries = ShippedBattery.Entries();
            List<JsonObject> trialEntries = entries.Where(x => x["Event"].AsString == "Trial").ToList();
            // Three practice, three remedial and the four assessment trials.
            Assert.Equal(10, trialEntries.Count);
            Assert.Equal(trials, trialEntries.Count);
            Assert.Equal(new[] { "Long", "Long", "Short" }, trialEntries.Take(3).Select(x => x["CentralStimType"].AsString));
            foreach (JsonObject entry in trialEntries)
            {
                bool timedOut = entry["TimedOut"].AsBoolean;
                Assert.Equal(timedOut ? -1 : 0, entry["SelectedCentral"].AsInteger);
                Assert.Equal(timedOut ? -1 : 7, entry["SelectedPeripheral"].AsInteger);
                Assert.Equal(!timedOut && entry["CentralStimType"].AsString == "Long", entry["CentralCorrect"].AsBoolean);
                Assert.Equal(!timedOut && entry["CentralCorrect"].AsBoolean && entry["PeripheralCorrect"].AsBoolean, entry["ResponseCorrect"].AsBoolean);
            }
            Assert.Single(trialEntries, x => x["TimedOut"].AsBoolean);
            Assert.All(trialEntries.Take(3), x => Assert.False(x["PeripheralCorrect"].AsBoolean));

            // One summary a block in the battery log, adding up to the trials.
            List<JsonObject> summaries = entries.Where(x => x["Name"].AsString == "Ufov" && x["Data"].IsJsonObject)
                .Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(3, summaries.Count);
            Assert.Equal(trialEntries.Count, summaries.Sum(x => x["TotalTrials"].AsInteger));
            Assert.Equal(trialEntries.Count(x => x["ResponseCorrect"].AsBoolean), summaries.Sum(x => x["NumCorrect"].AsInteger));
            Assert.Equal(1, summaries.Sum(x => x["NoResponse"].AsInteger));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
