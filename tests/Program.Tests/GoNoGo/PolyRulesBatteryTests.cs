using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using LightJson.Serialization;
using PolyRules;
using RALNOFEN.Users;
using Serialization;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.GoNoGo
{
    /// <summary>
    /// The PolyRules battery from data/StandardBatteries, run through BatteryManager on the start
    /// scene and answered by clicking its answer buttons.
    /// </summary>
    [Collection("Unity frame loop")]
    public class PolyRulesBatteryTests
    {
        private static GameObject Active(string name) =>
            Engine.GameObjects.FirstOrDefault(x => x.name == name && x.activeInHierarchy);

        private static List<JsonObject> LogEntries() =>
            Directory.GetFiles(LogManager.UserLogDirectory, "*.json", SearchOption.AllDirectories)
                .Select(x => JsonReader.Parse(File.ReadAllText(x)).AsJsonObject)
                .Where(x => x != null && x["Data"].IsJsonArray)
                .SelectMany(x => x["Data"].AsJsonArray.Select(e => e.AsJsonObject))
                .Where(e => e != null).ToList();

        [Fact]
        public void PolyRulesBatteryLogsEachAnswerAndTheTimeout()
        {
            Engine.Reset();
            string data = Path.Combine(Path.GetTempPath(), "polyrules-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(data, "StandardBatteries"));
            File.Copy(Path.Combine(StartScene.FindDataDirectory(), "StandardBatteries", "PolyRules.json"),
                Path.Combine(data, "StandardBatteries", "PolyRules.json"));
            UnityEngine.Random.InitState(5);

            StartScene scene = StartScene.Build(data);
            scene.Settle();
            if (!PlayerData.GetUserNames().Contains("Tester")) PlayerData.AddUser("Tester", "Tester");
            PlayerData.LogIn("Tester");
            BatteryManager.RunBattery(BatterySerialization.GetBattery("PolyRules"), scene.MenuManager, null);

            var panel = (TaskModePanel)scene.MenuManager.GetModePanel("PolyRulesTaskModePanel");
            var response = ((PolyRulesTaskControllerViewElements)panel.controllerViewElements).TaskViewElements.ResponseViewElements;

            // The first answer in trial 1, the second in trial 2, none in trial 3; each 1.5 s
            // after the trial's answers are drawn (after the 1 s of the stimulus alone).
            int shown = 0;
            object answers = null;
            double clickAt = -1;
            for (int step = 0; step < 2000 && BatteryManager.IsRunning; step++)
            {
                Engine.RunFor(0.1);
                object drawn = response.ResponseView1.shape.Instructions;
                if (drawn != null && drawn != answers)
                {
                    answers = drawn;
                    if (shown < 2) clickAt = Time.time + 1.5;
                    shown++;
                }
                if (clickAt > 0 && Time.time >= clickAt)
                {
                    Input.QueueClick((shown == 1 ? response.ResponseView1 : response.ResponseView2).button.gameObject);
                    clickAt = -1;
                }
                GameObject next = Active("Continue") ?? Active("continueButton");
                if (next != null) Input.QueueClick(next);
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.Equal(3, shown);

            List<JsonObject> entries = LogEntries();
            List<JsonObject> trials = entries.Where(e => e["Trial"].IsNumber).ToList();
            Assert.Equal(3, trials.Count);
            Assert.Equal(new[] { false, false, true }, trials.Select(e => e["TimedOut"].AsBoolean));
            foreach (JsonObject trial in trials)
            {
                Assert.Equal(!trial["TimedOut"].AsBoolean && trial["Response"].AsInteger == trial["CorrectResponse"].AsInteger,
                    trial["IsCorrect"].AsBoolean);
            }
            Assert.NotEqual(trials[0]["Response"].AsInteger, trials[1]["Response"].AsInteger);

            // The summary in the battery log adds up to the trials.
            JsonObject summary = entries.Single(e => e["Name"].AsString == "PolyRules" && e["Data"].IsJsonObject)["Data"].AsJsonObject;
            Assert.Equal(3, summary["TotalTrials"].AsInteger);
            Assert.Equal(trials.Count(e => e["IsCorrect"].AsBoolean), summary["TotalCorrect"].AsInteger);
            Directory.Delete(data, true);
        }
    }
}
