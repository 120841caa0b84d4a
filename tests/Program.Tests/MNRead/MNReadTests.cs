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
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

namespace Program.Tests.MNRead
{
    [Collection("Unity frame loop")]
    public class MNReadTests
    {
        private readonly ITestOutputHelper output;
        public MNReadTests(ITestOutputHelper output) { this.output = output; }

        private static List<JsonObject> LogEntries()
        {
            return Directory.GetFiles(LogManager.UserLogDirectory, "*.json", SearchOption.AllDirectories)
                .Select(x => JsonReader.Parse(File.ReadAllText(x)).AsJsonObject)
                .Where(x => x != null && x["Data"].IsJsonArray)
                .SelectMany(x => x["Data"].AsJsonArray.Select(e => e.AsJsonObject))
                .ToList();
        }

        [Fact]
        public void Probe()
        {
            string data = Path.Combine(Path.GetTempPath(), "mnread-" + Guid.NewGuid().ToString("N"));
            Engine.Reset();
            Directory.CreateDirectory(data);
            StartScene scene = StartScene.Build(data);
            scene.Settle();
            if (!PlayerData.GetUserNames().Contains("Tester")) PlayerData.AddUser("Tester", "Tester");
            PlayerData.LogIn("Tester");

            var set = ScriptableObject.CreateInstance<MNReadStimulusSet>()
                .ParseSet("{font=Default, sentenceWidth=12.5} ['The', 0.1, 0], ['dog', 0.3, 0], ['runs', 0.6, 1]\n" +
                          "{font=Default, sentenceWidth=12.5} ['A', 0.1, 0], ['cat', 0.3, 0], ['sleeps', 0.6, 1]");
            set.key = "default";

            var controllerElements = new GameObject("MNRead").AddComponent<MNReadNewTaskControllerViewElements>();
            var taskElements = new GameObject("Task").AddComponent<MNReadNewTaskViewElements>();
            taskElements.transform.SetParent(controllerElements.transform, false);
            var stimulus = new GameObject("Stimulus").AddComponent<MNReadNewStimulusViewElements>();
            var response = new GameObject("Response").AddComponent<MNReadNewResponseViewElements>();
            stimulus.transform.SetParent(taskElements.transform, false);
            response.transform.SetParent(taskElements.transform, false);
            taskElements.StimulusViewElements = stimulus;
            taskElements.ResponseViewElements = response;
            controllerElements.TaskElements = taskElements;

            var config = new MNReadNewTaskConfig
            {
                stimulusSet = set,
                enableAssessment = true,
                LoggingMeta = new PartLoggingMeta { serializedBatteryStageInfo = new JsonObject(), serializedScriptingContext = new JsonObject() },
                TimingConfig = new MNReadNewTimingConfig { responseTimeoutTime = 20f, trialTimeoutTime = 20f, feedbackTime = 0.5f }
            };
            bool done = false;
            var controller = new MNReadNewTaskController();
            controller.Configure(new CoreTaskControllerConfig { ViewElements = controllerElements, TaskConfig = config });
            controller.Begin(_ => done = true, null);
            for (int step = 0; step < 200 && !done; step++)
            {
                scene.Settle(2);
                if (step % 20 == 0) output.WriteLine(step + ": " + Time.time + " " + stimulus.stimText.text.Replace("\n"," ") + " | " + response.responseAText.text + " | " + response.container.gameObject.activeInHierarchy);
                response.responseAButton.onClick.Invoke();
            }
            foreach (var e in Engine.Exceptions) output.WriteLine(e.ToString());
            output.WriteLine("done " + done);
            foreach (var e in LogEntries()) output.WriteLine(e.ToString());
        }
    }
}
