using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.Adhd
{
    /// <summary>
    /// The AdhdProgression battery from data/StandardBatteries, run through BatteryManager on the
    /// start scene: the step menu's Next runs the scheme's steps (GoNoGo, then PolyRules) of the
    /// AdhdProgressionGames battery, each closed by its feedback and written to the user's file,
    /// then the session feedback and progress bar end it. A later start begins the session again.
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
            var seen = new HashSet<string>();
            // Played until the menu is back after the first step's feedback: the step done is in the user's file.
            int secondClicks = Play(seen, () => seen.Contains("Inhibition Score") && Ui.Find("AdhdProgression/nextButton") != null);
            string userFile = Path.Combine(scene.DataDirectory, "Users", "Admin.json");
            Assert.Equal(1, LightJson.Serialization.JsonReader.Parse(File.ReadAllText(userFile))["Data"]["AdhdProgress"]["sessions"][0]["step"].AsInteger);
            secondClicks += Play(seen, () => false);

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.Empty(Engine.Exceptions);
            Assert.True(secondClicks > 0);
            Assert.Contains("Flexibility Score", seen);

            List<JsonObject> log = ShippedBattery.Entries("AdhdProgression");
            Assert.Equal(new[] { "Start", "SessionStarting", "StartStep", "ShowEndOfLevelFeedback", "StartStep", "ShowEndOfLevelFeedback", "ShowSessionFeedback", "End" },
                log.Select(x => x["Event"].AsString));
            Assert.Equal(new[] { "gonogo1", "polyrules1" }, log.Where(x => x["Event"].AsString == "StartStep").Select(x => x["Step"].AsString));
            Assert.Equal(new[] { "GoNoGo", "PolyRules" }, log.Last(x => x["Event"].AsString == "ShowSessionFeedback")["Feedbacks"].AsJsonArray.Select(x => x["game"].AsString));
            Assert.Equal(2, LightJson.Serialization.JsonReader.Parse(File.ReadAllText(userFile))["Data"]["AdhdProgress"]["sessions"][0]["step"].AsInteger);

            Assert.NotEmpty(ShippedBattery.Entries("GoNoGoTrial"));
            Assert.NotEmpty(ShippedBattery.Entries("PolyRulesTrial"));
            Assert.Equal(new[] { "GoNoGo", "PolyRules" }, ShippedBattery.Entries("Battery").Select(x => x["Name"].AsString).Where(x => x == "GoNoGo" || x == "PolyRules"));

            // A later start on the same data folder runs the session from its first step on Next:
            // each start's log (one a start) begins at gonogo1.
            ShippedBattery.Build("Admin", scene.DataDirectory).RunBattery("AdhdProgression");
            Play(seen, () => ShippedBattery.Entries("AdhdProgression").Count(x => x["Event"].AsString == "StartStep") > 2);
            Assert.Equal(new[] { "gonogo1", "gonogo1" }, ShippedBattery.Files("AdhdProgression").Select(f => f["Data"].AsJsonArray.First(x => x["Event"].AsString == "StartStep")["Step"].AsString));
            BatteryManager.AbortBattery(false);
            Directory.Delete(scene.DataDirectory, true);
        }

        /// <summary>
        /// Clicks Next on the step menu and closes each feedback until the battery ends or the
        /// player stops; the count of second clicks on Next that were ignored.
        /// </summary>
        private static int Play(HashSet<string> seen, System.Func<bool> stop)
        {
            int secondClicks = 0;
            for (int step = 0; step < 3000 && BatteryManager.IsRunning; step++)
            {
                Engine.RunFor(0.1);
                seen.UnionWith(Ui.Texts());
                if (stop()) break;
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
            return secondClicks;
        }
    }
}
