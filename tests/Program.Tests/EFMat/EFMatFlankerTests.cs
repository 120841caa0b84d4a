using System.Collections.Generic;
using System.IO;
using System.Linq;
using EFMatCongruency;
using EFMatFlanker;
using LightJson;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.EFMat
{
    /// <summary>
    /// The EFMatFlanker battery from data/StandardBatteries, run through BatteryManager on the
    /// start scene; every trial is answered with the left button.
    /// </summary>
    [Collection("Unity frame loop")]
    public class EFMatFlankerTests
    {
        /// <summary>
        /// Starts the EFMatFlanker battery for a new user on the start scene.
        /// </summary>
        private static (StartScene, EFMatFlankerResponseViewElements) StartBattery()
        {
            StartScene scene = ShippedBattery.Build(seed: 5);
            var panel = (EFMatFlankerTaskModePanel)scene.MenuManager.GetModePanel("EFMatFlankerTaskModePanel");
            var response = (EFMatFlankerResponseViewElements)panel.GetComponentInChildren<EFMatCongruencyTaskViewElements>(true).responseViewElements;
            scene.RunBattery("EFMatFlanker");
            return (scene, response);
        }

        [Fact]
        public void FlankerBatteryRunsToItsEndAndScoresEachAnswer()
        {
            var (scene, response) = StartBattery();

            // The scene's elements all stand active; a button answers only while its view listens,
            // so each round clicks the left response and every continue button.
            for (int step = 0; step < 400 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                Input.QueueClick(response.responseA.button.gameObject);
                foreach (GameObject next in Engine.GameObjects.Where(x => x.activeInHierarchy &&
                    new[] { "Continue", "continueButton", "readyButton" }.Contains(x.name)).ToList())
                {
                    Input.QueueClick(next);
                }
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);
            Assert.Empty(Engine.Exceptions);

            List<JsonObject> entries = ShippedBattery.Entries();
            List<JsonObject> trials = entries.Where(x => x["Event"].AsString == "Trial").ToList();
            // Always answering left fails practice, so practice and remedial (eight trials each)
            // and the assessment's four fixed trials run.
            Assert.Equal(20, trials.Count);
            Assert.All(trials, row =>
            {
                Assert.Equal("Left", row["Response"].AsString);
                Assert.Equal(row["Target"].AsString == "Left", row["IsCorrect"].AsBoolean);
            });

            // One summary a block in the battery log; the last is the assessment's.
            List<JsonObject> summaries = entries.Where(x => x["Name"].AsString == "Flanker").Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(new[] { 8, 8, 4 }, summaries.Select(x => x["TotalTrials"].AsInteger));
            Assert.Equal(trials.Count(x => x["IsCorrect"].AsBoolean),
                summaries.Sum(x => x["CongruentHits"].AsInteger + x["IncongruentHits"].AsInteger));
            Directory.Delete(scene.DataDirectory, true);
        }

        [Fact]
        public void QuitDuringTheTaskAbortsTheBattery()
        {
            var (scene, response) = StartBattery();
            scene.Settle(2);
            Assert.True(scene.Click("instructionsPanel/continueButton"));
            scene.Settle(2);

            Assert.True(scene.Click("btnQuit"));
            scene.Settle(2);
            Assert.True(BatteryManager.IsRunning);
            Assert.True(scene.Click("ModalDialog/confirmButton"));
            scene.Settle(5);

            Assert.False(BatteryManager.IsRunning);
            Assert.False(BatteryManager.LastRunCompleted);
            Assert.Empty(Engine.Exceptions);
            Assert.DoesNotContain(ShippedBattery.Entries(), x => x["Event"].AsString == "Trial" || x["Name"].AsString == "Flanker");
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
