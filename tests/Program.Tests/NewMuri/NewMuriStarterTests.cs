using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.NewMuri
{
    /// <summary>
    /// The NewMuriStarter battery from data/StandardBatteries, run through BatteryManager on the
    /// start scene and answered by clicking its choice buttons.
    /// </summary>
    [Collection("Unity frame loop")]
    public class NewMuriStarterTests
    {
        /// <summary>Every entry of the logged-in user's log files.</summary>
        [Fact]
        public void StarterBatteryRunsToItsEndAndLogsEachAnswer()
        {
            StartScene scene = ShippedBattery.Start("NewMuriStarter", seed: 11);

            // Choice A, then B, in turn; the fourth trial is left to time out.
            int trials = 0;
            var answers = new List<int>();
            for (int step = 0; step < 400 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                Button choice = Ui.ActiveButton(trials % 2 == 0 ? "ChoiceA" : "ChoiceB");
                if (choice != null)
                {
                    trials++;
                    if (trials == 4)
                    {
                        answers.Add(0);
                        Engine.RunFor(9);
                    }
                    else
                    {
                        answers.Add(choice.name == "ChoiceA" ? 1 : 2);
                        Input.QueueClick(choice.gameObject);
                    }
                    continue;
                }
                ShippedBattery.Continue();
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);

            List<JsonObject> entries = ShippedBattery.Entries();
            List<JsonObject> trialEntries = entries.Where(x => x["Event"].AsString == "Trial").ToList();
            // The timed-out practice trial fails practice, so practice, remedial and assessment
            // run five trials each.
            Assert.Equal(15, trialEntries.Count);
            Assert.Equal(answers.OrderBy(x => x), trialEntries.Select(x => x["Response"].AsInteger).OrderBy(x => x));
            foreach (JsonObject entry in trialEntries)
            {
                bool timedOut = entry["TimedOut"].AsBoolean;
                Assert.Equal(timedOut, entry["Response"].AsInteger == 0);
                Assert.Equal(!timedOut && entry["Response"].AsInteger == entry["CorrectResponse"].AsInteger, entry["IsCorrect"].AsBoolean);
            }
            Assert.Single(trialEntries, x => x["TimedOut"].AsBoolean);
            Assert.Contains(trialEntries, x => x["IsCorrect"].AsBoolean);
            Assert.Contains(trialEntries, x => !x["IsCorrect"].AsBoolean && !x["TimedOut"].AsBoolean);

            // One summary a block in the battery log, adding up to the trials.
            List<JsonObject> summaries = entries.Where(x => x["Name"].AsString == "NewMuriStarter" && x["Data"].IsJsonObject)
                .Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(trialEntries.Count, summaries.Sum(x => x["TotalTrials"].AsInteger));
            Assert.Equal(trialEntries.Count(x => x["IsCorrect"].AsBoolean), summaries.Sum(x => x["NumCorrect"].AsInteger));
            Assert.Equal(1, summaries.Sum(x => x["NoResponse"].AsInteger));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
