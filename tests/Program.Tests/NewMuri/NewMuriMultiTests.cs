using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using NewMuriMulti;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.NewMuri
{
    /// <summary>
    /// The NewMuriMulti battery from data/StandardBatteries, run through BatteryManager on the
    /// start scene and answered by clicking the first answer button.
    /// </summary>
    [Collection("Unity frame loop")]
    public class NewMuriMultiTests
    {
        [Fact]
        public void MultiBatteryRunsPracticeAndAssessmentAndLogsEachAnswer()
        {
            StartScene scene = ShippedBattery.Start("NewMuriMulti");

            for (int step = 0; step < 400 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                // A tutorial screen comes first; the answer buttons stand in the scene under it.
                GameObject next = Engine.GameObjects.FirstOrDefault(x => (x.name == "Continue" || x.name == "continueButton") && x.activeInHierarchy);
                if (next != null)
                {
                    Input.QueueClick(next);
                    continue;
                }
                Button answer = Engine.GameObjects
                    .Where(x => x.name == "Answer1" && x.activeInHierarchy)
                    .Select(x => x.GetComponent<MuriMultiResponseButton>().Button)
                    .FirstOrDefault(x => x.gameObject.activeInHierarchy && x.enabled);
                if (answer != null) Input.QueueClick(answer.gameObject);
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);

            List<JsonObject> trialEntries = ShippedBattery.Entries().Where(x => x["Event"].AsString == "Trial").ToList();
            // One practice trial (trial 0), then the four assessment trials; answer 1 is right
            // for trials 0 and 2.
            Assert.Equal(5, trialEntries.Count);
            Assert.All(trialEntries, x => Assert.Equal(1, x["Response"].AsInteger));
            Assert.Equal(3, trialEntries.Count(x => x["IsCorrect"].AsBoolean));
            Assert.DoesNotContain(trialEntries, x => x["TimedOut"].AsBoolean);

            List<JsonObject> summaries = ShippedBattery.Entries().Where(x => x["Name"].AsString == "NewMuriMulti" && x["Data"].IsJsonObject)
                .Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(2, summaries.Count);
            Assert.Equal(5, summaries.Sum(x => x["TotalTrials"].AsInteger));
            Assert.Equal(3, summaries.Sum(x => x["NumCorrect"].AsInteger));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
