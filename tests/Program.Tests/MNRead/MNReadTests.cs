using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JALVOTIA.Core;
using LightJson;
using LightJson.Serialization;
using MNRead;
using RALNOFEN.Users;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.MNRead
{
    /// <summary>
    /// The reading task's controller, configured as its hub panel configures it (a stimulus set
    /// parsed from sentence text, assessment on), run on the start scene with taps on "Next".
    /// </summary>
    [Collection("Unity frame loop")]
    public class MNReadTests
    {
        private const string Sentences =
            "{font=Default, sentenceWidth=12.5} ['The', 0.1, 0], ['dog', 0.3, 0], ['runs', 0.6, 1]\n" +
            "{font=Default, sentenceWidth=12.5} ['A', 0.1, 0], ['cat', 0.3, 0], ['sleeps', 0.6, 1]";

        private static List<JsonObject> LogEntries()
        {
            return Directory.GetFiles(LogManager.UserLogDirectory, "*.json", SearchOption.AllDirectories)
                .Select(x => JsonReader.Parse(File.ReadAllText(x)).AsJsonObject)
                .Where(x => x != null)
                .SelectMany(x => x["Data"].IsJsonArray ? x["Data"].AsJsonArray.Select(e => e.AsJsonObject) : new[] { x })
                .ToList();
        }

        [Fact]
        public void EachSentenceIsOneTrialEndedByTheReadersTap()
        {
            string data = Path.Combine(Path.GetTempPath(), "mnread-" + Guid.NewGuid().ToString("N"));
            Engine.Reset();
            Directory.CreateDirectory(data);
            StartScene scene = StartScene.Build(data);
            scene.Settle();
            if (!PlayerData.GetUserNames().Contains("Tester")) PlayerData.AddUser("Tester", "Tester");
            PlayerData.LogIn("Tester");

            var set = ScriptableObject.CreateInstance<MNReadStimulusSet>().ParseSet(Sentences);
            set.key = "default";
            var controllerElements = new GameObject("MNRead").AddComponent<MNReadNewTaskControllerViewElements>();
            var taskElements = new GameObject("Task").AddComponent<MNReadNewTaskViewElements>();
            var stimulus = new GameObject("Stimulus").AddComponent<MNReadNewStimulusViewElements>();
            var response = new GameObject("Response").AddComponent<MNReadNewResponseViewElements>();
            taskElements.transform.SetParent(controllerElements.transform, false);
            stimulus.transform.SetParent(taskElements.transform, false);
            response.transform.SetParent(taskElements.transform, false);
            taskElements.StimulusViewElements = stimulus;
            taskElements.ResponseViewElements = response;
            controllerElements.TaskElements = taskElements;

            bool done = false;
            new MNReadNewTaskController().Configure(new CoreTaskControllerConfig
            {
                ViewElements = controllerElements,
                TaskConfig = new MNReadNewTaskConfig
                {
                    stimulusSet = set,
                    enableAssessment = true,
                    LoggingMeta = new PartLoggingMeta { serializedBatteryStageInfo = new JsonObject(), serializedScriptingContext = new JsonObject() },
                    TimingConfig = new MNReadNewTimingConfig { responseTimeoutTime = 20f, trialTimeoutTime = 20f }
                }
            }).Begin(_ => done = true, null);

            var shown = new List<string>();
            for (int step = 0; step < 20 && !done; step++)
            {
                scene.Settle(2);
                shown.Add(stimulus.stimText.text);
                Input.QueueClick(response.responseAButton.gameObject);
            }

            Assert.True(done);
            Assert.Empty(Engine.Exceptions);
            Assert.Equal(new[] { "The dog \nruns", "A cat \nsleeps" }, shown.Distinct());
            List<JsonObject> entries = LogEntries();
            List<JsonObject> trials = entries.Where(x => x["Event"].AsString == "Trial").ToList();
            Assert.Equal(new[] { 0, 1 }, trials.Select(x => x["TrialNumber"].AsInteger));
            Assert.All(trials, x => Assert.False(x["TimedOut"].AsBoolean));
            JsonObject summary = entries.Single(x => x["Name"].AsString == "MNReadSummary")["Data"].AsJsonObject;
            Assert.Equal(2, summary["TotalTrials"].AsInteger);
            Assert.Equal(0, summary["NoResponse"].AsInteger);
            Directory.Delete(data, true);
        }
    }
}
