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
    /// The EFMatCorsi battery from data/StandardBatteries, run through BatteryManager on the start
    /// scene. The lit blocks are read off their colour and tapped back: in order, except the second
    /// practice trial (its first two taps swapped), which brings the remedial block, and the last
    /// assessment trial, left to time out. Only the first distractor is answered (the side its
    /// arrow points to); the others time out.
    /// </summary>
    [Collection("Unity frame loop")]
    public class EFMatCorsiTests
    {
        private static readonly Color Lit = new Color(0, 1, 0, 1);

        private static int? LitBlock() => Enumerable.Range(0, 6)
            .Where(i => Ui.Active("block" + i)?.GetComponentInChildren<Image>().color == Lit)
            .Select(i => (int?)i).FirstOrDefault();

        [Fact]
        public void CorsiBatteryScoresTheOrderAndTheDistractor()
        {
            StartScene scene = ShippedBattery.Start("EFMatCorsi");

            var lit = new List<int>();
            int trials = 0;
            bool distractorAnswered = false;
            for (int step = 0; step < 4000 && BatteryManager.IsRunning; step++)
            {
                Frames.RunSeconds(0.1);
                int? block = LitBlock();
                if (block != null && (lit.Count == 0 || lit.Last() != block)) lit.Add(block.Value);

                GameObject arrow = Ui.Active("distractorPicture");
                if (arrow != null && !distractorAnswered)
                {
                    Ui.Click(arrow.GetComponent<Image>().sprite.name == "leftArrow" ? "leftButton" : "rightButton");
                    distractorAnswered = true;
                    continue;
                }
                if (Ui.Active("doneButton") != null)
                {
                    trials++;
                    if (trials == 2) lit.Reverse(0, 2);
                    if (trials == 5) Assert.True(Frames.RunUntil(() => Ui.Active("doneButton") == null, 15));
                    else
                    {
                        foreach (int tap in lit) Ui.Click("tapBlock" + tap);
                        Ui.Click("doneButton");
                    }
                    lit.Clear();
                    continue;
                }
                GameObject next = new[] { "introViewElements/continueButton", "infoViewElements/continueButton", "readyButton", "instructionsPanel/continueButton" }
                    .Select(Ui.Find).FirstOrDefault(x => x != null);
                if (next != null) Ui.Click(next);
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.Empty(Engine.Exceptions);

            List<JsonObject> rows = ShippedBattery.Trials("CorsiComplex_Trial");
            Assert.Equal(new[] { true, false, true, true, false }, rows.Select(x => x["IsCorrect"].AsBoolean));
            Assert.Equal(new[] { false, false, false, false, true }, rows.Select(x => x["IsNoResponse"].AsBoolean));
            Assert.Equal(new[] { 0, 2 }, rows[0]["Target"].AsJsonArray.Select(x => x.AsInteger));
            Assert.Equal(new[] { 1, 3, 4 }, rows[1]["Response"].AsJsonArray.Select(x => x.AsInteger));
            Assert.Equal(new[] { 3, 1, 4 }, rows[1]["Target"].AsJsonArray.Select(x => x.AsInteger));

            // One distractor after each block shown: 2 + 3 in practice, 2 in the remedial block,
            // 2 + 3 in the assessment; the first is answered right, the rest time out.
            List<JsonObject> distractors = ShippedBattery.Trials("CorsiComplexDistractor");
            Assert.Equal(12, distractors.Count);
            Assert.True(distractors[0]["IsCorrect"].AsBoolean);
            Assert.All(distractors.Skip(1), x => Assert.True(x["IsNoResponse"].AsBoolean && !x["IsCorrect"].AsBoolean));

            List<JsonObject> summaries = ShippedBattery.Entries("Battery").Where(x => x["Name"].AsString == "CorsiComplex")
                .Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(new[] { 2, 1, 2 }, summaries.Select(x => x["TotalTrials"].AsInteger));
            Assert.Equal(new[] { 1, 1, 1 }, summaries.Select(x => x["TotalHits"].AsInteger));
            Assert.Equal(new[] { 1, 0, 0 }, summaries.Select(x => x["TotalMisses"].AsInteger));
            Assert.Equal(new[] { 0, 0, 1 }, summaries.Select(x => x["TotalNoResponse"].AsInteger));
            Assert.Equal(new[] { 1, 0, 0 }, summaries.Select(x => x["DistractorHits"].AsInteger));
            Assert.Equal(new[] { 4, 2, 5 }, summaries.Select(x => x["DistractorNoResponse"].AsInteger));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
