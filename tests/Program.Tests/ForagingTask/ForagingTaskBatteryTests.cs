using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GamifiedForagingTask;
using LightJson;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.Foraging
{
    /// <summary>
    /// The ForagingTask battery from data/StandardBatteries (a local assessment whose task is the
    /// foraging line game, clues on), run through BatteryManager on the start scene of a new data
    /// folder.
    /// </summary>
    [Collection("Unity frame loop")]
    public class ForagingTaskBatteryTests
    {
        /// <summary>
        /// The target word of each trial of the shipped dataset (src/Resources/ForagingTask).
        /// </summary>
        internal static readonly string[] Targets = { "dog", "ball", "milk", "door" };

        /// <summary>
        /// The lines of the trial by their clue word, once the target has played and the clues show.
        /// </summary>
        internal static Dictionary<string, ForagingLine> Lines() =>
            UnityEngine.Object.FindObjectsOfType<ForagingLine>()
                .Where(x => x.gameObject.activeInHierarchy)
                .Select(x => (line: x, clue: x.GetComponentInChildren<TMPro.TMP_Text>()))
                .Where(x => x.clue != null && x.clue.gameObject.activeInHierarchy)
                .ToDictionary(x => x.clue.text, x => x.line);

        [Fact]
        public void RightWrongLeftEarlyAndTimedOutTrialsAreLoggedAndSummed()
        {
            StartScene scene = ShippedBattery.Start("ForagingTask");
            Assert.True(Frames.RunUntil(() => Ui.Active("continueButton") != null));
            Ui.Click(Ui.Active("continueButton"));

            for (int trial = 0; trial < Targets.Length; trial++)
            {
                Assert.True(Frames.RunUntil(() => Lines().Count == 4, 20), $"trial {trial + 1}: no lines");
                Dictionary<string, ForagingLine> lines = Lines();
                ForagingLine right = lines[Targets[trial]];
                ForagingLine wrong = lines.First(x => x.Key != Targets[trial]).Value;
                Assert.Equal(lines.Keys.OrderBy(x => x), Enumerable.Range(0, 4).Select(i => Ui.Find("ForagingLine" + i))
                    .Select(x => x.GetComponentInChildren<TMPro.TMP_Text>().text).OrderBy(x => x));
                switch (trial)
                {
                    case 0:
                        Ui.Click(right.gameObject);
                        break;
                    case 1:
                        Ui.Click(wrong.gameObject);
                        break;
                    case 2:
                        // Onto the right line, off it to a wrong one as soon as its word begins,
                        // off that one too before its word ends, and back: the word plays again.
                        Ui.Click(right.gameObject);
                        Assert.True(Frames.RunUntil(() => right.IsPlaying, 3));
                        Ui.Click(wrong.gameObject);
                        Assert.True(Frames.RunUntil(() => wrong.IsPlaying, 3));
                        Assert.False(right.IsPlaying);
                        Ui.Click(right.gameObject);
                        Assert.True(Frames.RunUntil(() => right.IsPlaying, 3));
                        Assert.False(wrong.IsPlaying);
                        break;
                }
                // The choice (or the timeout) ends the trial: its lines go.
                Assert.True(Frames.RunUntil(() => right == null, 15), $"trial {trial + 1} did not end");
            }

            Assert.True(Frames.RunUntil(() => !BatteryManager.IsRunning || Ui.Active("continueButton") != null, 10));
            Ui.Click(Ui.Active("continueButton"));
            Assert.True(Frames.RunUntil(() => !BatteryManager.IsRunning, 10));
            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));

            List<JsonObject> records = ShippedBattery.Entries("ForagingTrial");
            Assert.Equal("Start", records.First()["Event"].AsString);
            Assert.Equal("End", records.Last()["Event"].AsString);
            List<JsonObject> trials = records.Where(e => e.ContainsKey("Trial")).ToList();
            Assert.Equal(new[] { 1, 2, 3, 4 }, trials.Select(e => e["Trial"].AsInteger));
            Assert.Equal(new[] { true, false, true, false }, trials.Select(e => e["IsCorrect"].AsBoolean));
            Assert.Equal(new[] { false, false, false, true }, trials.Select(e => e["TimedOut"].AsBoolean));
            Assert.All(trials.Take(3), e => Assert.True(e["ReactionTimeMS"].AsNumber > 0));
            Assert.Equal(-1, trials[3]["ReactionTimeMS"].AsNumber);

            JsonObject summary = ShippedBattery.Entries("Battery").Single(e => e["Data"].AsJsonObject?.ContainsKey("TotalTimeouts") == true)["Data"].AsJsonObject;
            Assert.Equal(4, summary["TotalTrials"].AsInteger);
            Assert.Equal(2, summary["TotalCorrect"].AsInteger);
            Assert.Equal(2, summary["TotalIncorrect"].AsInteger);
            Assert.Equal(1, summary["TotalTimeouts"].AsInteger);
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
