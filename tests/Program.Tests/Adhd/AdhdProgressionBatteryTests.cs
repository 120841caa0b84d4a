using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.Users;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.Adhd
{
    /// <summary>
    /// The AdhdProgression battery from data/StandardBatteries, run through BatteryManager on the
    /// start scene: the step menu's Next runs the scheme's steps (GoNoGo, then PolyRules) of the
    /// AdhdProgressionGames battery, each closed by its feedback, then the session feedback and
    /// progress bar end it.
    /// </summary>
    [Collection("Unity frame loop")]
    public class AdhdProgressionBatteryTests
    {
        private static List<JsonObject> Entries(string data, string category) =>
            Directory.GetFiles(Path.Combine(data, "Logs", "Admin", category), "*.json").OrderBy(x => x)
                .SelectMany(x => JsonReader.Parse(File.ReadAllText(x))["Data"].AsJsonArray).Select(x => x.AsJsonObject).ToList();

        [Fact]
        public void ProgressionRunsEachStepFromTheMenuAndSavesTheStepsDone()
        {
            Engine.Reset();
            string data = Path.Combine(Path.GetTempPath(), "adhd-" + Guid.NewGuid().ToString("N"));
            StartScene scene = StartScene.Build(data);
            scene.Settle();
            PlayerData.LogIn("Admin");
            // Started in a frame, as the start does, so the progression's awaits resume on the frame loop.
            scene.RunBattery("AdhdProgression");

            int secondClicks = 0;
            var seen = new HashSet<string>();
            for (int step = 0; step < 3000 && BatteryManager.IsRunning; step++)
            {
                Engine.RunFor(0.1);
                seen.UnionWith(Ui.Texts());
                GameObject next = Ui.Find("AdhdProgression/nextButton");
                if (next != null)
                {
                    // A second click while the menu scales out is ignored.
                    Ui.Click(next);
                    if (Ui.Find("AdhdProgression/nextButton") != null && Ui.Click(next)) secondClicks++;
                }
                foreach (string button in new[] { "endStageFeedback/button", "sessionFeedback/button", "sessionProgress/button" })
                {
                    GameObject go = Ui.Find("AdhdProgression/" + button);
                    if (go != null) Input.QueueClick(go);
                }
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.Empty(Engine.Exceptions);
            Assert.True(secondClicks > 0);
            Assert.Contains("Inhibition Score", seen);
            Assert.Contains("Flexibility Score", seen);

            List<JsonObject> log = Entries(data, "AdhdProgression");
            Assert.Equal(new[] { "Start", "SessionStarting", "StartStep", "ShowEndOfLevelFeedback", "StartStep", "ShowEndOfLevelFeedback", "ShowSessionFeedback", "End" },
                log.Select(x => x["Event"].AsString));
            Assert.Equal(new[] { "gonogo1", "polyrules1" }, log.Where(x => x["Event"].AsString == "StartStep").Select(x => x["Step"].AsString));
            Assert.Equal(new[] { "GoNoGo", "PolyRules" }, log.Last(x => x["Event"].AsString == "ShowSessionFeedback")["Feedbacks"].AsJsonArray.Select(x => x["game"].AsString));
            Assert.Equal(2, PlayerData.GetJsonValue("AdhdProgress")["sessions"][0]["step"].AsInteger);

            Assert.NotEmpty(Entries(data, "GoNoGoTrial"));
            Assert.NotEmpty(Entries(data, "PolyRulesTrial"));
            Assert.Equal(new[] { "GoNoGo", "PolyRules" }, Entries(data, "Battery").Select(x => x["Name"].AsString).Where(x => x == "GoNoGo" || x == "PolyRules"));
            Directory.Delete(data, true);
        }
    }
}
