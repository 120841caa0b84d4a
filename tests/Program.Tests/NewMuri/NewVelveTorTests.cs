using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using NewVelveTor;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.NewMuri
{
    /// <summary>
    /// The NewVelveTor (colour word) battery from data/StandardBatteries, run through
    /// BatteryManager on the start scene and answered by the ink colour of the word with the
    /// stage's keys (F for the first button, J for the second).
    /// </summary>
    [Collection("Unity frame loop")]
    public class NewVelveTorTests
    {
        private static bool SameColour(Color a, Color b) =>
            Mathf.Abs(a.r - b.r) < 0.01f && Mathf.Abs(a.g - b.g) < 0.01f && Mathf.Abs(a.b - b.b) < 0.01f;

        [Fact]
        public void StroopBatteryScoresTheInkColourAndLogsEachTrial()
        {
            StartScene scene = ShippedBattery.Build();
            var stimulus = Ui.Component<VelveTorStimulusViewElements>();
            var response = Ui.Component<VelveTorResponseViewElements>();
            scene.RunBattery("NewVelveTor");

            // The key of the button of the word's ink colour, except the first trial (answered wrongly) and
            // the fourth (left to time out).
            int trials = 0;
            var words = new List<string>();
            for (int step = 0; step < 400 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                // The word shows and the buttons take an answer once a trial runs (the block's tutorial
                // screen comes first).
                if (stimulus.container.gameObject.activeInHierarchy && response.container.gameObject.activeInHierarchy
                    && stimulus.stimA.container.gameObject.activeInHierarchy && response.itemA.button.IsInteractable)
                {
                    trials++;
                    words.Add(stimulus.stimA.label.text);
                    bool first = SameColour(stimulus.stimA.label.color, response.itemA.button.labelText.color);
                    if (trials == 4) { Engine.RunFor(6); continue; }
                    Input.QueueKey(first ^ trials == 1 ? KeyCode.F : KeyCode.J);
                    Engine.RunUntil(() => !response.itemA.button.IsInteractable, 2);
                    continue;
                }
                ShippedBattery.Continue();
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);

            // Practice (trials 4 and 5 of the file), failed by the wrong first answer, so the remedial
            // block runs them again (its second trial times out), then the assessment (trials 0-3).
            List<JsonObject> trialEntries = ShippedBattery.Entries().Where(x => x["Event"].AsString == "Trial").ToList();
            Assert.Equal(8, trialEntries.Count);
            Assert.Equal(new[] { "RED", "BLUE", "RED", "BLUE", "RED", "RED", "BLUE", "BLUE" }, words);
            Assert.Equal(new[] { 5, 6, 5, 6, 1, 2, 3, 4 }, trialEntries.OrderBy(x => x["ResponseStartTime"].AsNumber).Select(x => x["TrialN"].AsInteger));
            foreach (JsonObject entry in trialEntries)
            {
                bool timedOut = entry["TimedOut"].AsBoolean;
                Assert.Equal(timedOut, entry["Response"].AsInteger == 0);
                Assert.Equal(!timedOut && entry["Response"].AsInteger == entry["CorrectResp"].AsInteger, entry["IsCorrect"].AsBoolean);
            }
            Assert.Equal(6, trialEntries.Count(x => x["IsCorrect"].AsBoolean));
            Assert.Single(trialEntries, x => x["TimedOut"].AsBoolean);

            // One summary a block in the battery log, from the block's start time.
            List<JsonObject> summaries = ShippedBattery.Entries().Where(x => x["Name"].AsString == "NewVelveTor")
                .Where(x => x["Data"].IsJsonObject).Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(3, summaries.Count);
            Assert.Equal(8, summaries.Sum(x => x["TotalTrials"].AsInteger));
            Assert.Equal(1, summaries.Sum(x => x["NoResponse"].AsInteger));
            Assert.All(summaries, x => Assert.True(x["StartTime"].AsNumber > 0));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
