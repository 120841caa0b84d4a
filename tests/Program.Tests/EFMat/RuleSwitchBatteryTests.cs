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
    /// The RuleSwitch battery from data/StandardBatteries (the old rule-switch stage on the
    /// EFMatRuleSwitch panel: a colour and a shape assessment), run through BatteryManager on the
    /// start scene and answered by the pictures on screen.
    /// </summary>
    [Collection("Unity frame loop")]
    public class RuleSwitchBatteryTests
    {
        [Fact]
        public void RuleSwitchBatteryLogsRightAndWrongSortsByTheRuleShown()
        {
            StartScene scene = ShippedBattery.Build(seed: 5);
            var panel = (EFMatRuleSwitchTaskModePanel)scene.MenuManager.GetModePanel("EFMatRuleSwitchTaskModePanel");
            var view = panel.GetComponentInChildren<EFMatCongruencyTaskViewElements>(true);
            var target = ((EFMatRuleSwitchStimulusViewElements)view.stimulusViewElements).stimViewElements;
            var response = (EFMatRuleSwitchResponseViewElements)view.responseViewElements;
            scene.RunBattery("RuleSwitch");

            // Each target is sorted right, then wrong, in turn: the right response shows the
            // target's colour (rule "Color") or its shape; the shape clicked is kept.
            var expected = new List<(bool right, string shape)>();
            bool shown = false;
            for (int step = 0; step < 1000 && BatteryManager.IsRunning; step++)
            {
                Engine.RunFor(0.1);
                bool isShown = target.image.gameObject.activeInHierarchy && target.label.text != "";
                if (isShown && !shown)
                {
                    bool aMatches = target.label.text == "Color"
                        ? response.responseA.image.color == target.image.color
                        : response.responseA.image.sprite.name == target.image.sprite.name;
                    bool right = expected.Count % 2 == 0;
                    var chosen = aMatches == right ? response.responseA : response.responseB;
                    Input.QueueClick(chosen.button.gameObject);
                    expected.Add((right, chosen.image.sprite.name));
                }
                shown = isShown;
                if (!isShown) ShippedBattery.Continue();
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            List<JsonObject> trials = ShippedBattery.Entries().Where(x => x["Event"].AsString == "Trial").ToList();
            Assert.Equal(new[] { "Color", "Color", "Color", "Color", "Shape", "Shape", "Shape", "Shape" }, trials.Select(x => x["ProblemType"].AsString));
            Assert.Equal(expected.Select(x => x.right), trials.Select(x => x["IsCorrect"].AsBoolean));
            // The shape logged is the one the clicked response shows.
            Assert.Equal(expected.Select(x => x.shape), trials.Select(x => "RuleSwitch" + x["ResponseProp2"].AsString));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
