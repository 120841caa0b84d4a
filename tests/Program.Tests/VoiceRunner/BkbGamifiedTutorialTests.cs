using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using LightJson.Serialization;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.VoiceRunner
{
    /// <summary>
    /// The BkbGamifiedTutorial battery from data/StandardBatteries: the BKB voice runner with its
    /// tutorial on (the BKB module's BKBTutorial.json), then the BKB voice runner itself.
    /// </summary>
    [Collection("Unity frame loop")]
    public class BkbGamifiedTutorialTests
    {
        [Fact]
        public void AWrongWordRepeatsTheTutorialStepAndTheTaskFollowsTheTutorial()
        {
            StartScene scene = ShippedBattery.Start("BkbGamifiedTutorial");
            var targets = new HashSet<string>(JsonReader.Parse(File.ReadAllText(Path.Combine(scene.DataDirectory, "Modules", "BKB", "BKB", "trialDataset.json")))["trials"].AsJsonArray
                .SelectMany(x => x["trialCollection"].AsJsonArray).Select(x => x["target"].AsString));

            // Each tutorial text: a click shows it whole, a second goes on. After step 2's text the
            // heard word is clicked: "bed" (wrong) the first time, "red" (right) the second.
            var panels = new List<string>();
            var answered = new List<GameObject>();
            string clicked = null;
            for (int step = 0; step < 30000 && BatteryManager.IsRunning; step++)
            {
                Engine.Step();
                ShippedBattery.Continue();
                GameObject text = Ui.Active("TutorialText");
                if (text != null)
                {
                    Ui.Click(text);
                    panels.Add(text.GetComponent<TMPro.TMP_Text>().text);
                    Ui.Click(text);
                    if (!panels.Last().StartsWith("Now you")) continue;
                    Engine.RunFor(1);
                    string heard = panels.Count(x => x.StartsWith("Now you")) == 1 ? "bed" : "red";
                    Input.QueueClick(Ui.Find("TutorialObstacle").GetComponentsInChildren<Text>().Single(x => x.text == heard).gameObject);
                }

                // In the task, the target word is tapped on the first obstacle as it comes within 4
                // units; the others are left alone.
                GameObject runner = Ui.Active("ListenRunner");
                GameObject obstacle = runner == null || clicked != null ? null : Engine.GameObjects
                    .FirstOrDefault(x => x.name == "ObstacleBKB(Clone)" && x.activeInHierarchy && x.transform.position.z - runner.transform.position.z < 4);
                if (obstacle == null) continue;
                Text word = obstacle.GetComponentsInChildren<Text>().Single(x => targets.Contains(x.text));
                Input.QueueClick(word.gameObject);
                clicked = word.text;
            }

            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.Equal(new[] { "Obstacles come at you", "As one nears", "Now you", "Now you" }, panels.Select(x => x.Split(',', ':')[0]));

            List<JsonObject> files = ShippedBattery.Files("BKB Trial");
            Assert.Equal(new[] { "BKB Runner Tutorial", "BKB Runner" }, files.Select(x => x["StageInfo"]["StageLabel"].AsString));
            List<JsonObject> tutorial = files[0]["Data"].AsJsonArray.Select(e => e.AsJsonObject).ToList();
            Assert.Equal(new[] { "Start", null, "Abort", "End" }, tutorial.Select(e => e["Event"].AsString));
            Assert.Equal("Tutorial done", tutorial[2]["Reason"].AsString);

            List<JsonObject> trials = files[1]["Data"].AsJsonArray.Select(e => e.AsJsonObject).Where(e => e.ContainsKey("Trial")).ToList();
            Assert.Equal(new[] { true, false, false }, trials.Select(e => e["IsCorrect"].AsBoolean));
            Assert.Equal(new[] { false, true, true }, trials.Select(e => e["TimedOut"].AsBoolean));
            Assert.Equal(new[] { clicked, "", "" }, trials.Select(e => e["ResponseWord"].AsString));
            JsonObject summary = ShippedBattery.Entries("Battery").Last(x => x["Name"].AsString == "Voice Summary")["Data"].AsJsonObject;
            Assert.Equal(new[] { 3, 1, 2 }, new[] { "TotalTrials", "TotalCorrect", "TotalTimeouts" }.Select(x => summary[x].AsInteger));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
