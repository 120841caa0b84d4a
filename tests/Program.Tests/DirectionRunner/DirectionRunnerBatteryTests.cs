using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.DirectionRunner
{
    /// <summary>
    /// The DirectionRunner battery from data/StandardBatteries (the direction task, Up/Down fixed on
    /// Up, played with the arrow keys in the runner scene: 2 streaks of 2 obstacles), run through
    /// BatteryManager on the start scene.
    /// </summary>
    [Collection("Unity frame loop")]
    public class DirectionRunnerBatteryTests
    {
        [Fact]
        public void KeysBeforeEachObstacleAreScoredAndLogged()
        {
            StartScene scene = ShippedBattery.Start("DirectionRunner");

            // Up (right); left, which Up/Down ignores, then down (wrong); none (the runner stays
            // centred: wrong, timed out); up (right). Each is pressed as its obstacle comes within
            // 7 units of the runner.
            KeyCode[][] keys = { new[] { KeyCode.UpArrow }, new[] { KeyCode.LeftArrow, KeyCode.DownArrow }, new KeyCode[0], new[] { KeyCode.UpArrow } };
            var answered = new HashSet<GameObject>();
            var medals = new List<string>();
            bool sceneLoaded = false, medalShown = false;
            for (int step = 0; step < 20000 && BatteryManager.IsRunning; step++)
            {
                Engine.Step();
                GameObject runner = Ui.Active("ListenRunner");
                sceneLoaded |= runner != null;
                GameObject next = Ui.Active("continueButton");
                if (next != null) Input.QueueClick(next);
                if (runner == null) continue;

                GameObject obstacle = Engine.GameObjects
                    .Where(x => x.name == "ObstacleUpDown(Clone)" && x.activeInHierarchy && !answered.Contains(x))
                    .Where(x => x.transform.position.z > runner.transform.position.z)
                    .OrderBy(x => x.transform.position.z).FirstOrDefault();
                if (obstacle != null && obstacle.transform.position.z - runner.transform.position.z < 7 && answered.Count < keys.Length)
                {
                    foreach (KeyCode key in keys[answered.Count]) Input.QueueKey(key);
                    answered.Add(obstacle);
                }

                GameObject largeMedal = Ui.Active("LargeMedal");
                if (largeMedal != null && !medalShown) medals.Add(largeMedal.GetComponent<UnityEngine.UI.Image>().sprite.name);
                medalShown = largeMedal != null;
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.True(sceneLoaded);
            Assert.Null(Ui.Active("ListenRunner"));
            Assert.Equal(4, answered.Count);

            List<JsonObject> records = ShippedBattery.Entries("DirectionUpDownTrial");
            Assert.Equal("Start", records.First()["Event"].AsString);
            Assert.Equal("End", records.Last()["Event"].AsString);
            List<JsonObject> trials = records.Where(e => e.ContainsKey("Trial")).ToList();
            Assert.Equal(new[] { "Up", "Down", "None", "Up" }, trials.Select(e => e["ResponseDirection"].AsString));
            Assert.Equal(new[] { true, false, false, true }, trials.Select(e => e["IsCorrect"].AsBoolean));
            Assert.Equal(new[] { false, false, true, false }, trials.Select(e => e["TimedOut"].AsBoolean));
            Assert.All(trials, e => Assert.Equal(500, e["PostStimInterval"].AsNumber));

            JsonObject summary = ShippedBattery.Summary("DirectionUpDownSummary");
            Assert.Equal(4, summary["TotalTrials"].AsInteger);
            Assert.Equal(2, summary["TotalCorrect"].AsInteger);
            Assert.Equal(2, summary["TotalIncorrect"].AsInteger);
            Assert.Equal(1, summary["TotalTimeouts"].AsInteger);

            // Half right earns the second-best medal; the last streak's is awarded as the task
            // ends, in the frame the scene unloads.
            Assert.Equal("Silver", medals.First());
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
