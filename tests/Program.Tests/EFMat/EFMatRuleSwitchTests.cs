using System.Collections.Generic;
using System.IO;
using System.Linq;
using EFMatCongruency;
using EFMatRuleSwitch;
using LightJson;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.EFMat
{
    /// <summary>
    /// The EFMatRuleSwitch battery from data/StandardBatteries (colour practice, remedial and
    /// assessment), run through BatteryManager on the start scene; every trial is answered with
    /// the left button, the red one.
    /// </summary>
    [Collection("Unity frame loop")]
    public class EFMatRuleSwitchTests
    {
        [Fact]
        public void RuleSwitchBatteryRunsToItsEndAndScoresByColour()
        {
            StartScene scene = ShippedBattery.Build(seed: 5);
            var panel = (EFMatRuleSwitchTaskModePanel)scene.MenuManager.GetModePanel("EFMatRuleSwitchTaskModePanel");
            var response = (EFMatRuleSwitchResponseViewElements)panel.GetComponentInChildren<EFMatCongruencyTaskViewElements>(true).responseViewElements;
            scene.RunBattery("EFMatRuleSwitch");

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
            // Answering red to blue targets fails practice, so practice and remedial (two trials
            // each) and the colour assessment's four run.
            Assert.Equal(8, trials.Count);
            Assert.All(trials, row =>
            {
                Assert.Equal("Color", row["ProblemType"].AsString);
                Assert.Equal("Red", row["ResponseProp1"].AsString);
                Assert.Equal(row["TargetProp1"].AsString == "Red", row["IsCorrect"].AsBoolean);
            });

            // One summary a block in the battery log.
            List<JsonObject> summaries = entries.Where(x => x["Name"].AsString == "RuleSwitch").Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(new[] { 2, 2, 4 }, summaries.Select(x => x["TotalTrials"].AsInteger));
            Assert.Equal(trials.Count(x => x["IsCorrect"].AsBoolean), summaries.Sum(x => x["ColorHits"].AsInteger));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
