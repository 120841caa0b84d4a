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
    /// start scene: the step menu's Next runs the scheme's current step of the
    /// AdhdProgressionGames battery (GoNoGo, then PolyRules), each closed by its feedback. The
    /// player quits after the first step; a second start on the same data folder goes on from the
    /// saved step, and the session feedback and progress bar end it.
    /// </summary>
    [Collection("Unity frame loop")]
    public class AdhdProgressionBatteryTests
    {
        [Fact]
        public void ProgressionRunsEachStepFromTheMenuAndGoesOnFromTheSavedStep()
        {
            StartScene scene = ShippedBattery.Build("Admin");
            // Started in a frame, as the start does, so the progression's awaits resume on the frame loop.
            scene.RunBattery("AdhdProgression");
            var seen = new HashSet<string>();
            // Played until the menu is back after the first step's feedback.
            int secondClicks = Play(seen, () => seen.Contains("Inhibition Score") && Ui.Find("AdhdProgression/nextButton") != null);
            Assert.True(BatteryManager.IsRunning);
            Assert.Contains("Inhibition Score", seen);
            // The step done is in the user's file; the player leaves the battery, and starts again.
            string userFile = Path.Combine(scene.DataDirectory, "Users", "Admin.json");
            Assert.Equal(1, LightJson.Serialization.JsonReader.Parse(File.ReadAllText(userFile))["Data"]["AdhdProgress"]["sessions"][0]["step"].AsInteger);

            BatteryManager.AbortBattery(false);
            ShippedBattery.Build("Admin", scene.DataDirectory).RunBattery("AdhdProgression");
            secondClicks += Play(seen, () => false);

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.Empty(Engine.Exceptions);
            Assert.True(secondClicks > 0);
            Assert.Contains("Flexibility Score", seen);

            // One log a start: the first ends where the player left, the second goes on from the saved step.
            List<JsonObject> log = ShippedBattery.Entries("AdhdProgression");
            Assert.Equal(new[] { "Start SessionStarting StartStep:gonogo1 ShowEndOfLevelFeedback", "Start SessionStarting StartStep:polyrules1 ShowEndOfLevelFeedback ShowSessionFeedback End" },
                ShippedBattery.Files("AdhdProgression").Select(f => string.Join(" ", f["Data"].AsJsonArray.Select(e => e["Event"].AsString + (e["Step"].IsString ? ":" + e["Step"].AsString : "")))).OrderBy(x => x.Length));
            // The session feedback covers the runs of this start.
            Assert.Equal(new[] { "PolyRules" }, log.Last(x => x["Event"].AsString == "ShowSessionFeedback")["Feedbacks"].AsJsonArray.Select(x => x["game"].AsString));
            Assert.Equal(2, PlayerData.GetJsonValue("AdhdProgress")["sessions"][0]["step"].AsInteger);

            Assert.NotEmpty(ShippedBattery.Entries("GoNoGoTrial"));
            Assert.NotEmpty(ShippedBattery.Entries("PolyRulesTrial"));
            Assert.Equal(new[] { "GoNoGo", "PolyRules" }, ShippedBattery.Entries("Battery").Select(x => x["Name"].AsString).Where(x => x == "GoNoGo" || x == "PolyRules").OrderBy(x => x));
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
