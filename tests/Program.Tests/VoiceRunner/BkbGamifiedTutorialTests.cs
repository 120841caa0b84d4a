using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.VoiceRunner
{
    /// <summary>
    /// The BkbGamifiedTutorial battery from data/StandardBatteries: the BKB voice runner with its
    /// tutorial on (the BKB module's BKBTutorial.json), then the BKB voice runner itself, left to
    /// run on its own (its scoring is VoiceRunnerTests').
    /// </summary>
    [Collection("Unity frame loop")]
    public class BkbGamifiedTutorialTests
    {
        [Fact]
        public void AWrongWordRepeatsTheTutorialStepAndTheTaskFollowsTheTutorial()
        {
            StartScene scene = ShippedBattery.Start("BkbGamifiedTutorial");

            // Each tutorial text: a click shows it whole, a second goes on. After step 2's text the
            // heard word is clicked: "bed" (wrong) the first time, "red" (right) the second.
            var panels = new List<string>();
            for (int step = 0; step < 30000 && BatteryManager.IsRunning; step++)
            {
                Engine.Step();
                ShippedBattery.Continue();
                GameObject text = Ui.Active("TutorialText");
                if (text == null) continue;
                Ui.Click(text);
                panels.Add(text.GetComponent<TMPro.TMP_Text>().text);
                Ui.Click(text);
                if (!panels.Last().StartsWith("Now you")) continue;
                Engine.RunFor(1);
                string heard = panels.Count(x => x.StartsWith("Now you")) == 1 ? "bed" : "red";
                Input.QueueClick(Ui.Find("TutorialObstacle").GetComponentsInChildren<Text>().Single(x => x.text == heard).gameObject);
            }

            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.Equal(new[] { "Obstacles come at you", "As one nears", "Now you", "Now you" }, panels.Select(x => x.Split(',', ':')[0]));
            AssertTheTutorialStageAbortedItsTrial("Tutorial done");
            Directory.Delete(scene.DataDirectory, true);
        }

        [Fact]
        public void TheSkippedTutorialAbortsItsTrialAndTheTaskFollows()
        {
            StartScene scene = ShippedBattery.Start("BkbGamifiedTutorial");
            for (int step = 0; step < 30000 && BatteryManager.IsRunning; step++)
            {
                Engine.Step();
                ShippedBattery.Continue();
                if (Ui.Active("SkipTutorialButton") is GameObject skip) Input.QueueClick(skip);
            }

            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            AssertTheTutorialStageAbortedItsTrial("Skipped tutorial");
            Directory.Delete(scene.DataDirectory, true);
        }

        /// <summary>
        /// The tutorial stage logs its first trial with no word and no response time, aborted for
        /// the reason given, and its own Voice Summary; the runner stage follows.
        /// </summary>
        private static void AssertTheTutorialStageAbortedItsTrial(string reason)
        {
            List<JsonObject> files = ShippedBattery.Files("BKB Trial");
            Assert.Equal(new[] { "BKB Runner Tutorial", "BKB Runner" }, files.Select(x => x["StageInfo"]["StageLabel"].AsString));
            List<JsonObject> tutorial = files[0]["Data"].AsJsonArray.Select(e => e.AsJsonObject).ToList();
            Assert.Equal(new[] { "Start", null, "Abort", "End" }, tutorial.Select(e => e["Event"].AsString));
            Assert.Equal(reason, tutorial[2]["Reason"].AsString);

            // No response time (-1) is, to the runner's responder, a timeout.
            JsonObject trial = tutorial[1];
            Assert.Equal(("", -1, -1d, -1d, false, true), (trial["ResponseWord"].AsString, trial["ResponseIndex"].AsInteger,
                trial["ResponseTime"].AsNumber, trial["ReactionTimeMS"].AsNumber, trial["IsCorrect"].AsBoolean, trial["TimedOut"].AsBoolean));
            JsonObject summary = ShippedBattery.Entries("Battery").First(x => x["Name"].AsString == "Voice Summary")["Data"].AsJsonObject;
            Assert.Equal(new[] { 1, 0, 1, 1 }, new[] { "TotalTrials", "TotalCorrect", "TotalIncorrect", "TotalTimeouts" }.Select(x => summary[x].AsInteger));
        }
    }
}
