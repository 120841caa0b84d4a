/*
 * Plays the shipped ForagingTaskRunner battery from start to end: one wrong answer, then two right
 * ones. It records every score the ScoreCalculator reports and the top runner speed before each
 * trial's clues show. It then checks the trial and summary entries in the battery's logs.
 * `Targets` and `Lines()` come from the statically imported foraging battery tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GamifiedForagingTask;
using GamifiedRunnerTask;
using LightJson;
using MoreMountains.InfiniteRunnerEngine;
using Start;
using UnityEngine;
using Xunit;
using static Program.Tests.Foraging.ForagingTaskBatteryTests;

namespace Program.Tests.ForagingRunner
{
    /// <summary>
    /// The ForagingTaskRunner battery from data/StandardBatteries (the foraging task played as the
    /// runner game: ScoreWin 0.25, ScoreLose 0.1, 3 trials), run through BatteryManager on the start
    /// scene of a new data folder.
    /// </summary>
    [Collection("Unity frame loop")]
    public class ForagingTaskRunnerBatteryTests
    {
        [Fact]
        public void WrongThenRightAnswersAreLoggedAndScoredWithinZeroToOne()
        {
            StartScene scene = ShippedBattery.Start("ForagingTaskRunner");
            var scores = new List<float>();
            Action<float> record = scores.Add;
            // The event is static, so the handler is removed in the finally block; otherwise it
            // would keep adding scores from later tests.
            ScoreCalculator.onScoreChange += record;
            try
            {
                Assert.True(Frames.RunUntil(() => Ui.Active("continueButton") != null));
                Ui.Click(Ui.Active("continueButton"));

                // The fastest the runner went before each trial's word had played and its clues showed:
                // it runs at the obstacle, except after a wrong answer, when it stands.
                var approachSpeeds = new List<float>();
                for (int trial = 0; trial < 3; trial++)
                {
                    float fastest = 0;
                    // Up to 20 s of simulated time per trial. The speed is sampled on every frame
                    // because the runner has stopped by the time four clues show.
                    Assert.True(Frames.RunUntil(() =>
                    {
                        if (LevelManager.Instance != null) fastest = Math.Max(fastest, LevelManager.Instance.Speed);
                        return Lines().Count == 4;
                    }, 20), $"trial {trial + 1}: no clues");
                    approachSpeeds.Add(fastest);
                    // While the clues are up, the runner stands still and the obstacle is at z 0.
                    Assert.Equal(0f, LevelManager.Instance.Speed);
                    Assert.Equal(0f, UnityEngine.Object.FindObjectOfType<ForagingObstacle>().transform.localPosition.z);

                    Dictionary<string, ForagingLine> lines = Lines();
                    // Trial 1 picks any clue whose key differs from its target, so it is wrong.
                    // Trials 2 and 3 pick their targets.
                    ForagingLine chosen = trial == 0 ? lines.First(x => x.Key != Targets[0]).Value : lines[Targets[trial]];
                    Ui.Click(chosen.gameObject);
                    // The clicked line is destroyed when the trial ends, and Unity's null check
                    // then sees it as null.
                    Assert.True(Frames.RunUntil(() => chosen == null, 15), $"trial {trial + 1} did not end");
                }
                // Trials 1 and 3 follow a start or a right answer, so the runner reaches 10 before
                // them. Trial 2 follows the wrong answer, so it stays at 0.
                Assert.Equal(new[] { 10f, 0f, 10f }, approachSpeeds);

                // Waits for either the battery to stop or an end screen's continue button.
                Assert.True(Frames.RunUntil(() => !BatteryManager.IsRunning || Ui.Active("continueButton") != null, 10));
                Ui.Click(Ui.Active("continueButton"));
                Assert.True(Frames.RunUntil(() => !BatteryManager.IsRunning, 10));
            }
            finally
            {
                ScoreCalculator.onScoreChange -= record;
            }
            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            // The two right answers each add 0.25 (0.25, then 0.5). The wrong one leaves the score
            // at 0, not −0.1.
            Assert.Equal(new[] { 0f, 0f, 0.25f, 0.5f }, scores);

            // Only entries with a Trial key are trial results.
            List<JsonObject> trials = ShippedBattery.Entries("ForagingTrial").Where(e => e.ContainsKey("Trial")).ToList();
            Assert.Equal(new[] { false, true, true }, trials.Select(e => e["IsCorrect"].AsBoolean));
            // The one battery entry whose data holds TotalTimeouts is the run's summary.
            JsonObject summary = ShippedBattery.Entries("Battery").Single(e => e["Data"].AsJsonObject?.ContainsKey("TotalTimeouts") == true)["Data"].AsJsonObject;
            Assert.Equal(3, summary["TotalTrials"].AsInteger);
            Assert.Equal(2, summary["TotalCorrect"].AsInteger);
            System.IO.Directory.Delete(scene.DataDirectory, true);
        }
    }
}
