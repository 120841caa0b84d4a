using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EFMat;
using EFMatCongruency;
using EFMatFlanker;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.Users;
using Serialization;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.EFMat
{
    /// <summary>
    /// The EFMatFlanker battery from data/StandardBatteries, run through BatteryManager on the
    /// start scene; every trial is answered with the left button.
    /// </summary>
    [Collection("Unity frame loop")]
    public class EFMatFlankerTests
    {
        /// <summary>
        /// What the flanker panel's scene holds: the flanker kinds of the stimulus and response
        /// elements, the remedial splash, the arrows stimulus set and the mock trial drawn with it.
        /// </summary>
        private static EFMatFlankerResponseViewElements FillPanel(EFMatFlankerTaskModePanel panel)
        {
            var viewElements = panel.GetComponentInChildren<EFMatCongruencyTaskControllerViewElements>(true);
            var stimulus = new GameObject("FlankerStimulus").AddComponent<EFMatFlankerStimulusViewElements>();
            var response = new GameObject("FlankerResponse").AddComponent<EFMatFlankerResponseViewElements>();
            stimulus.transform.SetParent(viewElements.taskViewElements.transform, false);
            response.transform.SetParent(viewElements.taskViewElements.transform, false);
            viewElements.taskViewElements.stimulusViewElements = stimulus;
            viewElements.taskViewElements.responseViewElements = response;
            var remedialSplash = new GameObject("RemedialSplash").AddComponent<EFMatRemedialSplashViewElements>();
            remedialSplash.transform.SetParent(viewElements.taskViewElements.transform, false);
            viewElements.taskViewElements.remedialSplashViewElements = remedialSplash;

            var arrows = ScriptableObject.CreateInstance<EFMatCongruencyStimulusSet>();
            arrows.key = "arrows";
            var sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            arrows.imagesA = new List<Sprite> { sprite };
            arrows.imagesB = new List<Sprite> { sprite };
            viewElements.stimulusSets = new List<EFMatCongruencyStimulusSet> { arrows };
            var mockTrial = new GameObject("FlankerMockTrial").AddComponent<EFMatFlankerMockTrialViewElements>();
            mockTrial.transform.SetParent(viewElements.transform, false);
            mockTrial.stimulusSet = arrows;
            viewElements.mockTrialViewElements = mockTrial;
            return response;
        }

        private static List<JsonObject> LogEntries()
        {
            return Directory.GetFiles(LogManager.UserLogDirectory, "*.json", SearchOption.AllDirectories)
                .Select(x => JsonReader.Parse(File.ReadAllText(x)).AsJsonObject)
                .Where(x => x != null && x["Data"].IsJsonArray)
                .SelectMany(x => x["Data"].AsJsonArray.Select(e => e.AsJsonObject))
                .ToList();
        }

        [Fact]
        public void FlankerBatteryRunsToItsEndAndScoresEachAnswer()
        {
            Engine.Reset();
            string data = Path.Combine(Path.GetTempPath(), "efmat-flanker-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(data, "StandardBatteries"));
            File.Copy(Path.Combine(StartScene.FindDataDirectory(), "StandardBatteries", "EFMatFlanker.json"),
                Path.Combine(data, "StandardBatteries", "EFMatFlanker.json"));
            UnityEngine.Random.InitState(5);

            StartScene scene = StartScene.Build(data);
            scene.Settle();
            var panel = (EFMatFlankerTaskModePanel)scene.MenuManager.GetModePanel("EFMatFlankerTaskModePanel");
            EFMatFlankerResponseViewElements response = FillPanel(panel);
            if (!PlayerData.GetUserNames().Contains("Tester")) PlayerData.AddUser("Tester", "Tester");
            PlayerData.LogIn("Tester");
            BatteryManager.RunBattery(BatterySerialization.GetBattery("EFMatFlanker"), scene.MenuManager, null);

            // The scene's elements all stand active; a button answers only while its view listens,
            // so each round clicks the left response and every continue button.
            for (int step = 0; step < 400 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                Input.QueueClick(response.responseA.button.gameObject);
                foreach (GameObject next in Engine.GameObjects.Where(x => x.activeInHierarchy &&
                    new[] { "Continue", "continueButton", "readyButton" }.Contains(x.name)).ToList())
                {
                    Input.QueueClick(next);
                }
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);
            Assert.Empty(Engine.Exceptions);

            List<JsonObject> trials = LogEntries().Where(x => x["Event"].AsString == "Trial").ToList();
            foreach (var f in Directory.GetFiles(LogManager.UserLogDirectory, "*", SearchOption.AllDirectories)) if (f.Contains("Battery_")) Console.Error.WriteLine("FILE " + File.ReadAllText(f));
            // The assessment's fixed trials point left twice and right twice.
            Assert.True(trials.Count >= 4);
            Assert.All(trials, row => Assert.Equal(row["Target"].AsString == "Left", row["IsCorrect"].AsBoolean));
            Assert.Contains(trials, row => !row["IsCorrect"].AsBoolean);
            Directory.Delete(data, true);
        }
    }
}
