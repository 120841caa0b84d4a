using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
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
        [Fact]
        public void ProgressionRunsEachStepFromTheMenuAndSavesTheStepsDone()
        {
            StartScene scene = ShippedBattery.Build("Admin");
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

            List<JsonObject> log = ShippedBattery.Entries("AdhdProgression");
            Assert.Equal(new[] { "Start", "SessionStarting", "StartStep", "ShowEndOfLevelFeedback", "StartStep", "ShowEndOfLevelFeedback", "ShowSessionFeedback", "End" },
                log.Select(x => x["Event"].AsString));
            Assert.Equal(new[] { "gonogo1", "polyrules1" }, log.Where(x => x["Event"].AsString == "StartStep").Select(x => x["Step"].AsString));
            Assert.Equal(new[] { "GoNoGo", "PolyRules" }, log.Last(x => x["Event"].AsString == "ShowSessionFeedback")["Feedbacks"].AsJsonArray.Select(x => x["game"].AsString));
            // The steps done are written to the user's file, and a second start on the same data
            // folder reads them back.
            JsonObject userFile = LightJson.Serialization.JsonReader.Parse(File.ReadAllText(Path.Combine(scene.DataDirectory, "Users", "Admin.json")));
            Assert.Equal(2, userFile["Data"]["AdhdProgress"]["sessions"][0]["step"].AsInteger);

            Assert.NotEmpty(ShippedBattery.Entries("GoNoGoTrial"));
            Assert.NotEmpty(ShippedBattery.Entries("PolyRulesTrial"));
            Assert.Equal(new[] { "GoNoGo", "PolyRules" }, ShippedBattery.Entries("Battery").Select(x => x["Name"].AsString).Where(x => x == "GoNoGo" || x == "PolyRules"));
            ShippedBattery.Build("Admin", scene.DataDirectory);
            Assert.Equal(2, PlayerData.GetJsonValue("AdhdProgress")["sessions"][0]["step"].AsInteger);
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
