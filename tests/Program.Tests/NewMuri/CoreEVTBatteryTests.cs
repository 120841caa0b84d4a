using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using LightJson.Serialization;
using UnityEngine;
using Xunit;

namespace Program.Tests.NewMuri
{
    /// <summary>
    /// The shipped CoreEVT battery from the start scene of a new data folder (its module files
    /// seeded there), answered by the choices' keys.
    /// </summary>
    [Collection("Unity frame loop")]
    public class CoreEVTBatteryTests
    {
        [Fact]
        public void EachVoiceIsScoredByTheFeelingPickedAndOneLeftAloneTimesOut()
        {
            var scene = ShippedBattery.Start("CoreEVT");

            // The voices are happy, sad, happy: H is right, then H is wrong, the third is left
            // past the 5 s timeout.
            int voices = 0;
            for (int step = 0; step < 100 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                GameObject choice = Ui.Find("EVTChoice1");
                if (choice == null || !choice.GetComponent<GeneralResponseButton>().IsInteractable) { ShippedBattery.Continue(); continue; }
                if (++voices == 3) { Engine.RunFor(6); continue; }
                Input.QueueKey(KeyCode.H);
            }

            Assert.True(BatteryManager.LastRunCompleted);
            List<JsonObject> trials = ShippedBattery.Trials("CoreEVTTrial");
            Assert.Equal(new[] { "happy1", "sad1", "happy1" }, trials.Select(x => x["Stimulus"]["Id"].AsString));
            Assert.Equal(new[] { "H", "H", "" }, trials.Select(x => x["Response"].AsString));
            Assert.Equal(new[] { true, false, false }, trials.Select(x => x["IsCorrect"].AsBoolean));
            Assert.Equal(new[] { false, false, true }, trials.Select(x => x["TimedOut"].AsBoolean));
            JsonObject summary = ShippedBattery.Summary("CoreEVT");
            Assert.Equal(new[] { 3, 1, 1, 1 }, new[] { "TotalTrials", "NumCorrect", "NumIncorrect", "NoResponse" }.Select(x => summary[x].AsInteger));

            // The same stage with practice and remedial on and the default response options: a
            // practice answered right throughout goes on to the assessment, with no remedial block.
            JsonObject battery = JsonReader.Parse(File.ReadAllText(Path.Combine(scene.DataDirectory, "StandardBatteries", "CoreEVT.json"))).AsJsonObject;
            JsonObject stage = battery["Stages"][1].AsJsonObject;
            stage["EnablePractice"] = true;
            stage["EnableRemedial"] = true;
            stage["ResponseOption"] = new JsonObject { ["Type"] = "SimpleStimulusResponseDefaultResponseOptions" };
            string data = Path.Combine(Frames.Reset(), "data");
            Directory.CreateDirectory(Path.Combine(data, "StandardBatteries"));
            File.WriteAllText(Path.Combine(data, "StandardBatteries", "CoreEVT.json"), battery.ToString());
            scene = ShippedBattery.Start("CoreEVT", data: data);
            KeyCode[] rightKeys = { KeyCode.H, KeyCode.S, KeyCode.H };
            voices = 0;
            for (int step = 0; step < 200 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                GameObject choice = Ui.Find("EVTChoice1");
                if (ShippedBattery.Continue() || choice == null || !choice.GetComponent<GeneralResponseButton>().IsInteractable) continue;
                Input.QueueKey(rightKeys[voices++ % 3]);
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.Equal(2, ShippedBattery.Files("CoreEVTTrial").Count);
            Assert.All(ShippedBattery.Trials("CoreEVTTrial"), x => Assert.True(x["IsCorrect"].AsBoolean));
        }
    }
}
