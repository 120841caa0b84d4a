using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using NewLanneVo;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.NewMuri
{
    /// <summary>
    /// The NewLanneVo (arrow side) battery from data/StandardBatteries, run through BatteryManager
    /// on the start scene and answered by the way the shown arrow points.
    /// </summary>
    [Collection("Unity frame loop")]
    public class NewLanneVoTests
    {
        [Fact]
        public void SimonBatteryScoresTheArrowDirectionAndLogsEachTrial()
        {
            StartScene scene = ShippedBattery.Build();
            var stimulus = Ui.Component<LanneVoStimulusViewElements>();
            var response = Ui.Component<LanneVoResponseViewElements>();
            scene.RunBattery("NewLanneVo");

            // The button of the arrow's direction, except the first trial (answered wrongly) and
            // the fourth (left to time out).
            int trials = 0;
            var arrows = new List<string>();
            for (int step = 0; step < 400 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                // The places show once a trial has set their arrows (the block's tutorial screen comes first).
                if (response.itemA.container.gameObject.activeInHierarchy && stimulus.stimA.container.gameObject.activeInHierarchy && stimulus.stimA.arrow.sprite != null)
                {
                    trials++;
                    string arrow = new[] { stimulus.stimA.arrow.sprite.name, stimulus.stimB.arrow.sprite.name }.First(x => x != "LanneVoBlank");
                    arrows.Add(arrow);
                    bool left = arrow == "LanneVoArrowLeft";
                    if (trials == 4) { Engine.RunFor(6); continue; }
                    Input.QueueClick((left ^ trials == 1 ? response.itemA.button : response.itemB.button).gameObject);
                    scene.Settle(2);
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
            Assert.Equal(new[] { "LanneVoArrowLeft", "LanneVoArrowLeft", "LanneVoArrowLeft", "LanneVoArrowLeft", "LanneVoArrowLeft", "LanneVoArrowRight", "LanneVoArrowRight", "LanneVoArrowLeft" }, arrows);
            Assert.Equal(new[] { 5, 6, 5, 6, 1, 2, 3, 4 }, trialEntries.OrderBy(x => x["ResponseStartTime"].AsNumber).Select(x => x["TrialN"].AsInteger));
            foreach (JsonObject entry in trialEntries)
            {
                bool timedOut = entry["TimedOut"].AsBoolean;
                Assert.Equal(timedOut, entry["Response"].AsInteger == 0);
                Assert.Equal(!timedOut && entry["Response"].AsInteger == entry["CorrectResponse"].AsInteger, entry["IsCorrect"].AsBoolean);
            }
            Assert.Equal(6, trialEntries.Count(x => x["IsCorrect"].AsBoolean));
            Assert.Single(trialEntries, x => x["TimedOut"].AsBoolean);

            // One summary a block in the battery log.
            List<JsonObject> summaries = ShippedBattery.Entries().Where(x => x["Name"].AsString == "NewLanneVo" && x["Data"].IsJsonObject)
                .Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(3, summaries.Count);
            Assert.Equal(8, summaries.Sum(x => x["TotalTrials"].AsInteger));
            Assert.Equal(1, summaries.Sum(x => x["NoResponse"].AsInteger));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
