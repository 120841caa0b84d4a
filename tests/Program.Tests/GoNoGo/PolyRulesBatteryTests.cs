using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using PolyRules;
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
        [Fact]
        public void PolyRulesBatteryLogsEachAnswerAndTheTimeout()
        {
            StartScene scene = ShippedBattery.Start("PolyRules", seed: 5);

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
                GameObject next = Ui.Active("Continue") ?? Ui.Active("continueButton");
                if (next != null) Input.QueueClick(next);
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.Equal(3, shown);

            List<JsonObject> entries = ShippedBattery.Entries();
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
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
