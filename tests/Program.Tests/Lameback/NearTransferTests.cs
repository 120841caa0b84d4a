using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.Lameback
{
    /// <summary>
    /// The NBack battery from data/StandardBatteries (the near-transfer n-back, levels 1 and 2),
    /// run through BatteryManager on the start scene: past the tutorial slides, MATCH is pressed
    /// on each picture that is the same as the one n back, except for one such picture of the
    /// first scored block, left to time out, and one other picture of it, pressed by mistake.
    /// </summary>
    [Collection("Unity frame loop")]
    public class NearTransferTests
    {
        /// <summary>The picture on the n-back's display, or null between pictures.</summary>
        private static string Picture()
        {
            GameObject image = Ui.Find("NearTransferEngine/stimulusDisplay/image");
            string name = image == null ? null : image.GetComponent<Image>().sprite?.name;
            return name == "Blank" ? null : name;
        }

        [Fact]
        public void NBackBatteryLogsEachAnswerByTheItemNBack()
        {
            StartScene scene = ShippedBattery.Build();
            scene.RunBattery("NBack");

            var slides = new List<string>();
            var seen = new List<string>();
            var pressed = new List<bool>();
            int level = 0, block = 0;
            bool missed = false, falseAlarm = false, newBlock = true;
            string shown = null, endScreen = null;
            for (int step = 0; step < 5000 && BatteryManager.IsRunning; step++)
            {
                Frames.Run(6);
                string picture = Picture();
                if (picture != null && shown == null)
                {
                    int n = int.Parse(Ui.Texts().First(x => x.StartsWith("Current N: ")).Substring(11));
                    if (newBlock) { seen.Clear(); block++; newBlock = false; }
                    level = n;
                    bool match = seen.Count >= n && seen[seen.Count - n] == picture;
                    seen.Add(picture);
                    bool press = match;
                    if (block == 2 && match && !missed) { press = false; missed = true; }
                    else if (block == 2 && !match && !falseAlarm && seen.Count > 2) { press = true; falseAlarm = true; }
                    if (press) Ui.Click("matchButton");
                    pressed.Add(press);
                }
                shown = picture;
                if (picture != null) continue;

                GameObject next = Ui.Find("tutorialNextButton");
                if (next != null)
                {
                    slides.AddRange(Ui.Texts().Where(x => x.StartsWith("1-back") || x.StartsWith("2-back")));
                    Ui.Click(next);
                    continue;
                }
                if (Ui.Texts().Any(x => x.StartsWith("All done"))) endScreen = Ui.Texts().First(x => x.StartsWith("All done"));
                next = Ui.Find("NearTransferEngine/continueButton") ?? Ui.Find("instructionsPanel/continueButton");
                if (next != null)
                {
                    newBlock = true;
                    Ui.Click(next);
                }
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);
            Assert.Empty(Engine.Exceptions);
            Assert.True(missed && falseAlarm);
            Assert.Equal("All done! You reached level 2.", endScreen);
            // The slides of level 1 came before the first trial, those of level 2 before its block.
            Assert.Equal(new[] { "1-back", "2-back" }, slides.Select(x => x.Substring(0, 6)).Distinct());

            // One log row a trial: practice (4) and a block at level 1 (8), which passes with two
            // errors, then a block at level 2 (8), the highest, which ends the test.
            List<JsonObject> trials = ShippedBattery.Entries("NearTransfer");
            Assert.Equal(pressed.Count, trials.Count);
            Assert.Equal(new[] { 1, 1, 2 }, trials.GroupBy(x => x["block"].AsInteger).Select(g => g.First()["n_level"].AsInteger));
            Assert.Equal(new[] { 4, 8, 8 }, trials.GroupBy(x => x["block"].AsInteger).Select(g => g.Count()));
            for (int i = 0; i < trials.Count; i++)
            {
                JsonObject row = trials[i];
                Assert.Equal(!pressed[i], row["timed_out"].AsBoolean);
                Assert.Equal(pressed[i] == (row["stim_type"].AsString == "Target"), row["is_correct"].AsBoolean);
            }
            List<JsonObject> block2 = trials.Where(x => x["block"].AsInteger == 2).ToList();
            Assert.Single(block2, x => x["stim_type"].AsString == "Target" && x["timed_out"].AsBoolean);
            Assert.Single(block2, x => x["stim_type"].AsString != "Target" && !x["timed_out"].AsBoolean);
            Assert.Equal(2, block2.Count(x => !x["is_correct"].AsBoolean));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
