using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.Users;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.Integrations
{
    /// <summary>
    /// The EyeTracking battery from data/StandardBatteries, run through BatteryManager on the
    /// start scene (which spawns the eye tracker), with the stand-in's simulated device and
    /// without a device.
    /// </summary>
    [Collection("Unity frame loop")]
    public class EyeTrackingBatteryTests
    {
        private static GameObject Active(string path) => Engine.FindGameObject(path, false);

        private static StartScene Build()
        {
            Engine.Reset();
            string data = Path.Combine(Path.GetTempPath(), "eyetracking-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(data, "StandardBatteries"));
            File.Copy(Path.Combine(StartScene.FindDataDirectory(), "StandardBatteries", "EyeTracking.json"),
                Path.Combine(data, "StandardBatteries", "EyeTracking.json"));
            StartScene scene = StartScene.Build(data);
            scene.Settle();
            if (!PlayerData.GetUserNames().Contains("Tester")) PlayerData.AddUser("Tester", "Tester");
            PlayerData.LogIn("Tester");
            return scene;
        }

        private static string[] EyeTrackingLogs() =>
            Directory.Exists(LogManager.UserLogDirectory)
                ? Directory.GetFiles(LogManager.UserLogDirectory, "EyeTracking_*.json", SearchOption.AllDirectories)
                : new string[0];

        [Fact]
        public void WithTheSimulatedDeviceTheLogHoldsTheInstructionStageAndGazeSamples()
        {
            Environment.SetEnvironmentVariable(Tobii.Research.Unity.EyeTracker.SimulatedDeviceSetting, "1");
            try
            {
                StartScene scene = Build();
                Task<bool> run = scene.RunBattery("EyeTracking");

                Assert.True(Engine.RunUntil(() => Active("instructionsPanel/continueButton") != null, 10));
                Engine.RunFor(1);
                Input.QueueClick(Active("instructionsPanel/continueButton"));
                Assert.True(Engine.RunUntil(() => run.IsCompleted, 10));
                Assert.True(run.Result, string.Join("\n", Engine.Exceptions));
                Assert.False(PARTEyeTracking.instance.IsLogging);

                string log = Assert.Single(EyeTrackingLogs());
                // Closed by the stop stage: the file is whole JSON.
                List<JsonObject> events = JsonReader.Parse(File.ReadAllText(log))["Data"].AsJsonArray
                    .Select(x => x.AsJsonObject).ToList();
                List<string> stageEvents = events.Where(x => x["event"].AsString.StartsWith("BatteryStage"))
                    .Select(x => x["event"].AsString + " " + x["data"]["Type"].AsString).ToList();
                Assert.Equal(new[]
                {
                    "BatteryStageEnd EyeTrackingStart", "BatteryStageBegin Instruction",
                    "BatteryStageEnd Instruction", "BatteryStageBegin EyeTrackingStop"
                }, stageEvents);

                List<JsonObject> gaze = events.Where(x => x["event"].AsString == "EyeTrackerData").Select(x => x["data"].AsJsonObject).ToList();
                Assert.NotEmpty(gaze);
                Assert.True(gaze[0]["LeftEye"]["GazeOriginValid"].AsBoolean);
                double x0 = gaze[0]["LeftEye"]["GazePointOnDisplayArea"]["x"].AsNumber;
                Assert.InRange(x0, 0, 1);
            }
            finally
            {
                Environment.SetEnvironmentVariable(Tobii.Research.Unity.EyeTracker.SimulatedDeviceSetting, null);
            }
        }

        [Fact]
        public void WithoutADeviceTheErrorDialogWaitsAndTheBatteryGoesOnWithoutALog()
        {
            StartScene scene = Build();
            Task<bool> run = scene.RunBattery("EyeTracking");

            Assert.True(Engine.RunUntil(() => Active("ModalDialog/confirmButton") != null, 5));
            Engine.RunFor(1);
            Assert.Null(Active("instructionsPanel/continueButton"));
            Assert.Null(Active("userIDMenu/createNewUserButton"));
            Assert.Contains("Failed to find the eye tracking device.", Ui.Texts());

            Input.QueueClick(Active("ModalDialog/confirmButton"));
            Assert.True(Engine.RunUntil(() => Active("instructionsPanel/continueButton") != null, 5));
            Input.QueueClick(Active("instructionsPanel/continueButton"));
            Assert.True(Engine.RunUntil(() => run.IsCompleted, 5));

            Assert.True(run.Result, string.Join("\n", Engine.Exceptions));
            Assert.Empty(EyeTrackingLogs());
        }
    }
}
