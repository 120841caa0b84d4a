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
    /// The EFMatComparison battery from data/StandardBatteries, started as a new user: each pair
    /// is answered with the larger number's button, except the second (the smaller one) and the
    /// third (left to time out), so the practice fails and the remedial block runs.
    /// </summary>
    [Collection("Unity frame loop")]
    public class EFMatComparisonTests
    {
        private static string Label(GameObject button) => button.GetComponentInChildren<Text>().text;

        [Fact]
        public void ComparisonBatteryScoresEachTapByThePair()
        {
            StartScene scene = ShippedBattery.Start("EFMatComparison", seed: 3);

            int pairs = 0;
            var progress = new List<float>();
            for (int step = 0; step < 400 && BatteryManager.IsRunning; step++)
            {
                Frames.RunSeconds(0.25);
                GameObject left = Ui.Active("leftNumber"), right = Ui.Active("rightNumber");
                if (left == null)
                {
                    ShippedBattery.Continue();
                    continue;
                }
                GameObject bar = Ui.Active("progressBar");
                if (bar != null) progress.Add(bar.GetComponentInChildren<Slider>().value);
                pairs++;
                bool leftLarger = float.Parse(Label(left)) > float.Parse(Label(right));
                if (pairs != 3) Ui.Click(leftLarger == (pairs != 2) ? left : right);
                Assert.True(Frames.RunUntil(() => ShippedBattery.Trials("EFMatComparison").Count == pairs, 4));
                Frames.RunSeconds(0.75);
            }

            Assert.True(BatteryManager.LastRunCompleted);
            Assert.Empty(Engine.Exceptions);

            List<JsonObject> trials = ShippedBattery.Trials("EFMatComparison");
            Assert.Equal(Enumerable.Repeat("Practice", 4).Concat(Enumerable.Repeat("Remedial", 4)).Concat(Enumerable.Repeat("Assessment", 8)),
                trials.Select(x => x["NumberSet"].AsString));
            Assert.All(trials, row => Assert.Equal(row["Response"].AsString == row["CorrectResponse"].AsString, row["IsCorrect"].AsBoolean));
            Assert.False(trials[1]["IsCorrect"].AsBoolean);
            Assert.False(trials[1]["IsNoResponse"].AsBoolean);
            Assert.True(trials[2]["IsNoResponse"].AsBoolean);
            Assert.True(trials[2]["Response"].IsNull);
            Assert.Equal(-1, trials[2]["ReactionTime"].AsInteger);
            Assert.Equal(14, trials.Count(x => x["IsCorrect"].AsBoolean));

            // One summary a block: the practice holds the miss and the time-out.
            List<JsonObject> summaries = ShippedBattery.Entries("Battery").Where(x => x["Name"].AsString == "Comparison")
                .Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(new[] { 4, 4, 8 }, summaries.Select(x => x["TotalTrials"].AsInteger));
            Assert.Equal(new[] { 2, 4, 8 }, summaries.Select(x => x["Hits"].AsInteger));
            Assert.Equal(new[] { 1, 0, 0 }, summaries.Select(x => x["Misses"].AsInteger));
            Assert.Equal(new[] { 1, 0, 0 }, summaries.Select(x => x["NoResponse"].AsInteger));

            // The progress bar stands in the assessment only and moves on with each pair.
            Assert.Equal(8, progress.Count);
            Assert.Equal(0, progress[0]);
            Assert.True(progress.Zip(progress.Skip(1), (a, b) => b > a).All(x => x));
            Assert.Equal(7 / 8f, progress[7], 2);
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
