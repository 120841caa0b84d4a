/*
 * Runs the shipped CoreNBack battery one frame at a time and reads each picture as it appears.
 * Each picture is classified against earlier pictures in its block, and a per-block plan decides
 * whether to press. The recorded classes and presses are compared with the logged trials, and the
 * assessment summary with counts derived from them. Block boundaries come from the fixed lengths
 * in blockLengths and n from the level text, so both must match the shipped battery.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CoreNBack;
using LightJson;
using Start;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.CoreNBack
{
    /// <summary>
    /// The CoreNBack battery from data/StandardBatteries, run through BatteryManager on the start
    /// scene: each picture is read off the screen, and the match button is pressed or not.
    /// </summary>
    [Collection("Unity frame loop")]
    public class CoreNBackTests
    {
        /// <summary>What the picture at i is to the one n back, worked out from the pictures shown.</summary>
        private static string TypeOf(List<string> block, int i, int n)
        {
            // A target repeats the picture exactly n back. A lure matches the picture one nearer
            // or one further back: with n = 2 and pictures A, A, the second A is a lure, because i
            // = 1 < n while block[0] equals it.
            if (i >= n && block[i] == block[i - n]) return "Target";
            // The n > 1 test matters because at n = 1 the picture one nearer is the picture
            // itself, which would always match.
            bool nearer = n > 1 && i - n + 1 >= 0 && block[i] == block[i - n + 1];
            bool further = i - n - 1 >= 0 && block[i] == block[i - n - 1];
            return nearer || further ? "Lure" : "NonTarget";
        }

        [Fact]
        public void CoreNBackBatteryLogsHitsMissesAndLureFalseAlarms()
        {
            // The seed fixes the drawn blocks, so the plan's premises, such as a lure in the
            // assessment, hold on every run.
            StartScene scene = ShippedBattery.Start("CoreNBack", seed: 7);
            GameObject stim = Engine.FindGameObject("NBackStim", true);
            TMP_Text level = Engine.FindGameObject("NBackLevel", true).GetComponent<TMP_Text>();

            // Practice (6 pictures), remedial (5), then the assessment's 1-back and 2-back blocks of 8.
            int[] blockLengths = { 6, 5, 8, 8 };
            var types = new List<string>();
            var pressed = new List<bool>();
            var block = new List<string>();
            int blockIndex = 0;
            // wasShown detects when the picture turns on; the other two flags track the assessment
            // plan across both of its blocks.
            bool wasShown = false, missedATarget = false, pressedALure = false;
            // The frame cap ends the loop even if the battery never finishes.
            for (int frame = 0; frame < 20000 && BatteryManager.IsRunning; frame++)
            {
                Frames.Run();
                bool shown = stim.activeInHierarchy;
                // Only the frame in which the picture turns on counts, so a picture shown for
                // several frames is recorded once.
                if (shown && !wasShown)
                {
                    // A block is full once it reaches its length, and the next picture opens the
                    // following block: the seventh picture starts remedial.
                    if (block.Count == blockLengths[blockIndex]) { block.Clear(); blockIndex++; }
                    block.Add(stim.GetComponent<Image>().sprite.name);
                    // The text of NBackLevel before its first '-' is parsed as n.
                    string type = TypeOf(block, block.Count - 1, int.Parse(level.text.Split('-')[0]));
                    types.Add(type);

                    // Practice: a press on its second picture (a false alarm) and on its first
                    // target, so it fails and remedial runs; remedial: every target. Assessment:
                    // every target but the first, and the first lure.
                    bool press = blockIndex == 0 ? types.Count == 2 || types.Count == 3
                        : blockIndex == 1 ? type == "Target"
                        : type == "Target" ? missedATarget : type == "Lure" && !pressedALure;
                    // The flag is set only after press was decided, so the assessment's first
                    // target is missed and every later one is pressed.
                    if (blockIndex >= 2 && type == "Target") missedATarget = true;
                    // Only the first lure is pressed; the flag then stays set for the rest of the
                    // run.
                    if (blockIndex >= 2 && type == "Lure" && press) pressedALure = true;
                    pressed.Add(press);
                    // The press lands five frames after the picture appears, not in its first
                    // frame.
                    Frames.Run(5);
                    if (press)
                    {
                        // The count already includes this press, so odd-numbered presses click
                        // NBackMatch and even ones press Space, and both inputs are exercised.
                        if (pressed.Count(x => x) % 2 == 0) Ui.Key(KeyCode.Space);
                        else Ui.Click("NBackMatch");
                    }
                }
                wasShown = shown;
                // Whenever a continue button is active, for example between blocks, it is clicked.
                GameObject next = Engine.GameObjects.FirstOrDefault(g => g.name == "continueButton" && g.activeInHierarchy);
                if (next != null) Input.QueueClick(next);
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);

            List<JsonObject> entries = ShippedBattery.Entries();
            List<JsonObject> trials = entries.Where(x => x["Event"].AsString == "Trial").ToList();
            Assert.Equal(types, trials.Select(x => x["TrialType"].AsString));
            Assert.Equal(pressed, trials.Select(x => x["Pressed"].AsBoolean));
            // 1-back holds 6 practice, 5 remedial and 8 assessment trials (19), then come the 8
            // 2-back trials.
            Assert.Equal(Enumerable.Repeat(1, 19).Concat(Enumerable.Repeat(2, 8)), trials.Select(x => x["NBack"].AsInteger));
            Assert.Equal(types.Select((t, i) => t == "Target" ? (pressed[i] ? "Hit" : "Miss") : (pressed[i] ? "FalseAlarm" : "CorrectRejection")),
                trials.Select(x => x["Outcome"].AsString));
            // This fails if the drawn assessment held no lure, which would leave the lure counts
            // below unexercised.
            Assert.True(pressedALure);

            List<JsonObject> summaries = entries.Where(x => x["Name"].AsString == "CoreNBack" && x["Data"].IsJsonObject)
                .Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(3, summaries.Count);
            JsonObject assessment = summaries[2];
            // Indices 11 to 26 are the 16 assessment trials that follow 6 practice and 5 remedial
            // ones.
            List<int> assessed = Enumerable.Range(11, 16).ToList();
            Assert.Equal(assessed.Count(i => types[i] == "Target" && pressed[i]), assessment["Hits"].AsInteger);
            // The first assessment target is the only one missed.
            Assert.Equal(1, assessment["Misses"].AsInteger);
            Assert.Equal(1, assessment["LureFalseAlarms"].AsInteger);
            // The lure press is the assessment's only press on a non-target, so FalseAlarms
            // matches LureFalseAlarms.
            Assert.Equal(1, assessment["FalseAlarms"].AsInteger);
            Assert.Equal(assessed.Count(i => types[i] == "Lure"), assessment["Lures"].AsInteger);
            Assert.Equal(2, assessment["HighestDifficulty"].AsInteger);
            // Practice's press on its second picture is its one false alarm.
            Assert.Equal(1, summaries[0]["FalseAlarms"].AsInteger);
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
