using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using LightJson.Serialization;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.VoiceRunner
{
    [Collection("Unity frame loop")]
    public class VoiceRunnerTests
    {
        /// <summary>
        /// The BkbGamified battery from data/StandardBatteries (a BKB Gamified stage of three
        /// trials on the shipped BKB module) through BatteryManager on a new data folder: the
        /// target word tapped on the first obstacle, a foil on the second, the third left alone.
        /// </summary>
        [Fact]
        public void TappedWordsAreScoredLoggedAndTurnTheScenery()
        {
            StartScene scene = ShippedBattery.Start("BkbGamified");
            string data = scene.DataDirectory;
            var targets = new HashSet<string>(JsonReader.Parse(File.ReadAllText(Path.Combine(data, "Modules", "BKB", "BKB", "trialDataset.json")))["trials"].AsJsonArray
                .SelectMany(x => x["trialCollection"].AsJsonArray).Select(x => x["target"].AsString));

            var answered = new List<GameObject>();
            var clicked = new List<string>();
            var groundColors = new List<Color>();
            bool sceneLoaded = false;
            for (int step = 0; step < 20000 && BatteryManager.IsRunning; step++)
            {
                Engine.Step();
                if (Ui.Find("continueButton") is GameObject next) Input.QueueClick(next);
                GameObject runner = Ui.Active("ListenRunner");
                if (runner == null) continue;
                sceneLoaded = true;
                GameObject ground = Ui.Active("Ground");
                groundColors.Add(ground.GetComponent<MeshRenderer>().material.GetColor("_Color"));

                // A word is tapped as its obstacle comes within 4 units, its sentence playing.
                GameObject obstacle = Engine.GameObjects
                    .Where(x => x.name == "ObstacleBKB(Clone)" && x.activeInHierarchy && !answered.Contains(x))
                    .FirstOrDefault(x => x.transform.position.z - runner.transform.position.z < 4);
                if (obstacle == null) continue;
                answered.Add(obstacle);
                Text[] words = obstacle.GetComponentsInChildren<Text>();
                Assert.Equal(4, words.Length);
                Text word = answered.Count == 1 ? words.Single(x => targets.Contains(x.text))
                    : answered.Count == 2 ? words.First(x => !targets.Contains(x.text)) : null;
                if (word == null) continue;
                Input.QueueClick(word.gameObject);
                clicked.Add(word.text);
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.True(sceneLoaded);
            Assert.Null(Ui.Active("ListenRunner"));
            Assert.Equal(3, answered.Count);

            List<JsonObject> trials = ShippedBattery.Entries("BKB Trial").Where(e => e.ContainsKey("Trial")).ToList();
            Assert.Equal(new[] { true, false, false }, trials.Select(e => e["IsCorrect"].AsBoolean));
            Assert.Equal(new[] { false, false, true }, trials.Select(e => e["TimedOut"].AsBoolean));
            Assert.Equal(clicked.Append(""), trials.Select(e => e["ResponseWord"].AsString));
            Assert.Equal(-1, trials[2]["ResponseIndex"].AsInteger);
            JsonObject summary = ShippedBattery.Summary("Voice Summary");
            Assert.Equal(3, summary["TotalTrials"].AsInteger);
            Assert.Equal(1, summary["TotalCorrect"].AsInteger);
            Assert.Equal(1, summary["TotalTimeouts"].AsInteger);

            // The score (0.2 a right answer, down to 0) reached the ground: the colours it held
            // for a while went from the dead one to the first answer's and back (the scene's
            // health gradient runs from dead to alive).
            Color dead = new Color(0.45f, 0.42f, 0.4f), alive = new Color(0.25f, 0.75f, 0.3f);
            var held = new List<Color>();
            for (int i = 0, run = 1; i < groundColors.Count; i++, run++)
            {
                if (i + 1 < groundColors.Count && groundColors[i + 1] == groundColors[i]) continue;
                if (run >= 30 && (held.Count == 0 || held.Last() != groundColors[i])) held.Add(groundColors[i]);
                run = 0;
            }
            Assert.Equal(new[] { dead, Color.Lerp(dead, alive, 0.2f), dead }, held.Skip(held.Count - 3), new ColorComparer());
            Directory.Delete(data, true);
        }

        private class ColorComparer : IEqualityComparer<Color>
        {
            public bool Equals(Color a, Color b) => Mathf.Abs(a.r - b.r) < 1e-3f && Mathf.Abs(a.g - b.g) < 1e-3f && Mathf.Abs(a.b - b.b) < 1e-3f;
            public int GetHashCode(Color c) => 0;
        }
    }
}
