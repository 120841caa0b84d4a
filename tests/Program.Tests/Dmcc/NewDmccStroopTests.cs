using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using NewDmccStroop;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.Dmcc
{
    /// <summary>
    /// The NewDmccStroop battery from data/StandardBatteries, run through BatteryManager on the
    /// start scene and answered by clicking the colour buttons.
    /// </summary>
    [Collection("Unity frame loop")]
    public class NewDmccStroopTests
    {
        [Fact]
        public void StroopBatteryRunsPracticeRemedialAndAssessmentAndLogsEachAnswer()
        {
            StartScene scene = ShippedBattery.Start("NewDmccStroop");

            // The first button ("red") is clicked, except that the third and fourth answers are
            // given by the keys of red and blue, and the fifth trial is left to time out.
            var answers = new List<string>();
            for (int step = 0; step < 400 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                DmccStroopResponseButton button = Engine.GameObjects
                    .Where(x => x.name == "Response1" && x.activeInHierarchy)
                    .Select(x => x.GetComponent<DmccStroopResponseButton>())
                    .FirstOrDefault(x => x != null && x.Button.interactable);
                if (button != null)
                {
                    switch (answers.Count)
                    {
                        case 2: answers.Add("red"); Input.QueueKey(KeyCode.D); break;
                        case 3: answers.Add("blue"); Input.QueueKey(KeyCode.F); break;
                        case 4: answers.Add("No response"); Engine.RunFor(6); break;
                        default: answers.Add("red"); Input.QueueClick(button.Button.gameObject); break;
                    }
                    continue;
                }
                GameObject next = Engine.GameObjects.FirstOrDefault(x => (x.name == "Continue" || x.name == "continueButton") && x.activeInHierarchy);
                if (next != null) Input.QueueClick(next);
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);

            List<JsonObject> entries = ShippedBattery.Entries();
            List<JsonObject> trialEntries = entries.Where(x => x["Event"].AsString == "Trial").ToList();
            // Practice has trials 0 and 1; the second is wrong, so remedial runs them again,
            // then the assessment runs all four.
            Assert.Equal(8, trialEntries.Count);
            Assert.Equal(new[] { 1, 1, 1, 2, 2, 2, 3, 4 }, trialEntries.Select(x => x["TrialN"].AsInteger).OrderBy(x => x));
            Assert.Equal(answers.OrderBy(x => x), trialEntries.Select(x => x["Response"].AsString).OrderBy(x => x));
            foreach (JsonObject entry in trialEntries)
            {
                Assert.Equal(entry["Response"].AsString == entry["CorrectResponse"].AsString, entry["IsCorrect"].AsBoolean);
            }
            Assert.Single(trialEntries, x => x["TimedOut"].AsBoolean);

            List<JsonObject> summaries = entries.Where(x => x["Name"].AsString == "NewDmccStroop" && x["Data"].IsJsonObject)
                .Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(3, summaries.Count);
            Assert.Equal(8, summaries.Sum(x => x["TotalTrials"].AsInteger));
            Assert.Equal(trialEntries.Count(x => x["IsCorrect"].AsBoolean), summaries.Sum(x => x["NumCorrect"].AsInteger));
            Assert.Equal(1, summaries.Sum(x => x["NoResponse"].AsInteger));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
