using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.Dmcc
{
    /// <summary>
    /// The NewDmccCuedTaskSwitching and NewDmccSternberg batteries from data/StandardBatteries, each
    /// run through BatteryManager on the start scene and answered with its two buttons (left/right,
    /// Yes/No) and their keys.
    /// </summary>
    [Collection("Unity frame loop")]
    public class NewDmccTwoButtonTests
    {
        [Theory]
        [InlineData("NewDmccCuedTaskSwitching", "LeftButton", 2.5)]
        [InlineData("NewDmccSternberg", "YesButton", 3.5)]
        public void BatteryRunsPracticeRemedialAndAssessmentAndLogsEachAnswer(string battery, string firstButton, double timeOut)
        {
            StartScene scene = ShippedBattery.Start(battery);

            // The first button (left, Yes) is clicked, except that the second answer is that
            // button's key (F), wrong for practice's second trial, the sixth is the other button's
            // key (J), and the fourth is left to time out.
            var answers = new List<int>();
            for (int step = 0; step < 4000 && BatteryManager.IsRunning; step++)
            {
                Engine.Run(3);
                Button first = Ui.ActiveButton(firstButton);
                if (first != null)
                {
                    switch (answers.Count)
                    {
                        case 1: answers.Add(0); Input.QueueKey(KeyCode.F); break;
                        case 3: answers.Add(-1); Engine.RunFor(timeOut); break;
                        case 5: answers.Add(1); Input.QueueKey(KeyCode.J); break;
                        default: answers.Add(0); Input.QueueClick(first.gameObject); break;
                    }
                    Engine.Run(3);
                    continue;
                }
                GameObject next = Engine.GameObjects.FirstOrDefault(x => (x.name == "Continue" || x.name == "continueButton") && x.activeInHierarchy);
                if (next != null) Input.QueueClick(next);
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);

            List<JsonObject> trialEntries = ShippedBattery.Entries().Where(x => x["Event"].AsString == "Trial").ToList();
            // Practice has trials 0 and 1; the second is wrong, so remedial runs them again, then
            // the assessment runs all four.
            Assert.Equal(8, trialEntries.Count);
            Assert.Equal(new[] { 1, 1, 1, 2, 2, 2, 3, 4 }, trialEntries.Select(x => x["TrialN"].AsInteger).OrderBy(x => x));
            Assert.Equal(answers.OrderBy(x => x), trialEntries.Select(x => x["Response"].AsInteger).OrderBy(x => x));
            foreach (JsonObject entry in trialEntries)
            {
                Assert.Equal(entry["Response"].AsInteger == entry["CorrectResponse"].AsInteger, entry["IsCorrect"].AsBoolean);
                Assert.Equal(entry["Response"].AsInteger == -1, entry["TimedOut"].AsBoolean);
            }
            Assert.Single(trialEntries, x => x["TimedOut"].AsBoolean);

            List<JsonObject> summaries = ShippedBattery.Entries().Where(x => x["Name"].AsString == battery && x["Data"].IsJsonObject)
                .Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(3, summaries.Count);
            Assert.Equal(8, summaries.Sum(x => x["TotalTrials"].AsInteger));
            Assert.Equal(trialEntries.Count(x => x["IsCorrect"].AsBoolean), summaries.Sum(x => x["NumCorrect"].AsInteger));
            Assert.Equal(1, summaries.Sum(x => x["NoResponse"].AsInteger));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
