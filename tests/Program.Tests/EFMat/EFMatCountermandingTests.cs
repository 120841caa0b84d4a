using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.EFMat
{
    /// <summary>
    /// The EFMatCountermanding battery from data/StandardBatteries, run through BatteryManager on
    /// the start scene; each alien is answered by the rule (yellow: its side, blue: the other
    /// side), except the first blue alien, tapped on its own side, and the third alien, left to
    /// time out.
    /// </summary>
    [Collection("Unity frame loop")]
    public class EFMatCountermandingTests
    {
        /// <summary>The alien on screen: its side and its picture.</summary>
        private static (string side, string alien)? Alien() =>
            Engine.GameObjects.Where(x => x.activeInHierarchy && (x.name == "leftAlien" || x.name == "rightAlien"))
                .Select(x => ((string side, string alien)?)(x.name.Replace("Alien", ""), x.GetComponent<Image>().sprite.name))
                .FirstOrDefault();

        [Fact]
        public void CountermandingBatteryScoresTheSideByTheAliensColour()
        {
            StartScene scene = ShippedBattery.Build();
            scene.RunBattery("EFMatCountermanding");

            int aliens = 0;
            bool blueMissed = false;
            for (int step = 0; step < 2000 && BatteryManager.IsRunning; step++)
            {
                Frames.RunSeconds(0.25);
                var shown = Alien();
                if (shown != null)
                {
                    var (side, alien) = shown.Value;
                    aliens++;
                    string other = side == "left" ? "right" : "left";
                    string tap = alien == "yellowAlien" ? side : other;
                    if (alien == "blueAlien" && !blueMissed) { tap = side; blueMissed = true; }
                    if (aliens == 3) tap = null;
                    if (tap != null) Ui.Click(tap + "Button");
                    Assert.True(Frames.RunUntil(() => Alien() == null, 5));
                    continue;
                }
                GameObject next = Ui.Find("introViewElements/continueButton") ?? Ui.Find("instructionsPanel/continueButton");
                if (next != null) Ui.Click(next);
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);
            Assert.Empty(Engine.Exceptions);

            List<JsonObject> trials = ShippedBattery.Trials("EFMatCountermanding");
            Assert.Equal(aliens, trials.Count);
            Assert.All(trials, row => Assert.Equal(
                row["Response"].AsString == (row["Stimulus"].AsString == "Target" ? row["Side"].AsString : row["Side"].AsString == "Left" ? "Right" : "Left"),
                row["IsCorrect"].AsBoolean));
            JsonObject timedOut = trials[2];
            Assert.True(timedOut["IsNoResponse"].AsBoolean);
            Assert.Equal("TIMEOUT", timedOut["Response"].AsString);
            Assert.False(timedOut["IsCorrect"].AsBoolean);
            JsonObject blueSameSide = trials.First(x => x["Stimulus"].AsString == "NonTarget");
            Assert.Equal(blueSameSide["Side"].AsString, blueSameSide["Response"].AsString);
            Assert.False(blueSameSide["IsCorrect"].AsBoolean);
            Assert.Single(trials, x => !x["IsCorrect"].AsBoolean && !x["IsNoResponse"].AsBoolean);

            // Target practice passes (2), the target assessment (4) holds the timeout; the blue
            // practice fails (2), so its remedial (2) runs before the blue assessment (4); then the
            // mixed practice (4) and assessment (8).
            List<JsonObject> summaries = ShippedBattery.Entries("Battery").Where(x => x["Name"].AsString == "Countermanding")
                .Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(new[] { 2, 4, 2, 2, 4, 4, 8 }, summaries.Select(x => x["TotalTrials"].AsInteger));
            Assert.Equal(1, summaries.Sum(x => x["TargetNoResponse"].AsInteger));
            Assert.Equal(1, summaries.Sum(x => x["NonTargetMisses"].AsInteger));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
