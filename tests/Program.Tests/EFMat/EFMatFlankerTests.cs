using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EFMatCongruency;
using EFMatFlanker;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.Users;
using Serialization;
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
        private static List<JsonObject> LogEntries()
        {
            return Directory.GetFiles(LogManager.UserLogDirectory, "*.json", SearchOption.AllDirectories)
                .Select(x => JsonReader.Parse(File.ReadAllText(x)).AsJsonObject)
                .Where(x => x != null && x["Data"].IsJsonArray)
                .SelectMany(x => x["Data"].AsJsonArray.Select(e => e.AsJsonObject))
                .ToList();
        }

        /// <summary>
        /// Starts the EFMatFlanker battery for a new user on the start scene.
        /// </summary>
        private static (StartScene, EFMatFlankerResponseViewElements) StartBattery(string data)
        {
            Engine.Reset();
            Directory.CreateDirectory(Path.Combine(data, "StandardBatteries"));
            File.Copy(Path.Combine(StartScene.FindDataDirectory(), "StandardBatteries", "EFMatFlanker.json"),
                Path.Combine(data, "StandardBatteries", "EFMatFlanker.json"));
            UnityEngine.Random.InitState(5);

            StartScene scene = StartScene.Build(data);
            scene.Settle();
            var panel = (EFMatFlankerTaskModePanel)scene.MenuManager.GetModePanel("EFMatFlankerTaskModePanel");
            var response = (EFMatFlankerResponseViewElements)panel.GetComponentInChildren<EFMatCongruencyTaskViewElements>(true).responseViewElements;
            if (!PlayerData.GetUserNames().Contains("Tester")) PlayerData.AddUser("Tester", "Tester");
            PlayerData.LogIn("Tester");
            BatteryManager.RunBattery(BatterySerialization.GetBattery("EFMatFlanker"), scene.MenuManager, null);
            return (scene, response);
        }

        [Fact]
        public void FlankerBatteryRunsToItsEndAndScoresEachAnswer()
        {
            string data = Path.Combine(Path.GetTempPath(), "efmat-flanker-" + Guid.NewGuid().ToString("N"));
            var (scene, response) = StartBattery(data);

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

            List<JsonObject> entries = LogEntries();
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
            Directory.Delete(data, true);
        }

        [Fact]
        public void QuitDuringTheTaskAbortsTheBattery()
        {
            string data = Path.Combine(Path.GetTempPath(), "efmat-flanker-" + Guid.NewGuid().ToString("N"));
            var (scene, response) = StartBattery(data);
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
            Assert.DoesNotContain(LogEntries(), x => x["Event"].AsString == "Trial" || x["Name"].AsString == "Flanker");
            Directory.Delete(data, true);
        }
    }
}
