using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LightJson;
using LightJson.Serialization;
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
        /// <summary>
        /// Searches the user's whole log tree for eye tracking files. It returns an empty array
        /// when the folder does not exist yet, so the no-device test can assert emptiness.
        /// </summary>
        private static string[] EyeTrackingLogs() =>
            Directory.Exists(LogManager.UserLogDirectory)
                ? Directory.GetFiles(LogManager.UserLogDirectory, "EyeTracking_*.json", SearchOption.AllDirectories)
                : new string[0];

        [Fact]
        public void WithTheSimulatedDeviceTheLogHoldsTheInstructionStageAndGazeSamples()
        {
            // Environment variables are process-wide, so the finally block clears this one before
            // later tests run.
            Environment.SetEnvironmentVariable(Tobii.Research.Unity.EyeTracker.SimulatedDeviceSetting, "1");
            try
            {
                StartScene scene = ShippedBattery.Build();
                Task<bool> run = scene.RunBattery("EyeTracking");

                Assert.True(Engine.RunUntil(() => Ui.Find("instructionsPanel/continueButton") != null, 10));
                // Lets one second of simulated time pass with the tracker logging before the
                // instruction stage ends. The gaze assertions below need samples to exist.
                Engine.RunFor(1);
                Input.QueueClick(Ui.Find("instructionsPanel/continueButton"));
                Assert.True(Engine.RunUntil(() => run.IsCompleted, 10));
                Assert.True(run.Result, string.Join("\n", Engine.Exceptions));
                // The stop stage has turned logging off.
                Assert.False(PARTEyeTracking.instance.IsLogging);

                string log = Assert.Single(EyeTrackingLogs());
                // Closed by the stop stage: the file is whole JSON.
                List<JsonObject> events = JsonReader.Parse(File.ReadAllText(log))["Data"].AsJsonArray
                    .Select(x => x.AsJsonObject).ToList();
                // The expected list shows the log opening inside the EyeTrackingStart stage, so
                // only its end appears, and closing at the stop stage's begin.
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
                // The display-area gaze point is normalized, so it must lie between 0 and 1.
                double x0 = gaze[0]["LeftEye"]["GazePointOnDisplayArea"]["x"].AsNumber;
                Assert.InRange(x0, 0, 1);
                // The track box origin is normalized, not the user coordinates in mm.
                Assert.InRange(gaze[0]["LeftEye"]["GazeOriginInTrackBoxCoordinates"]["z"].AsNumber, 0, 1);
            }
            finally
            {
                Environment.SetEnvironmentVariable(Tobii.Research.Unity.EyeTracker.SimulatedDeviceSetting, null);
            }
        }

        [Fact]
        public void WithoutADeviceTheErrorDialogWaitsAndTheBatteryGoesOnWithoutALog()
        {
            StartScene scene = ShippedBattery.Build();
            Task<bool> run = scene.RunBattery("EyeTracking");

            // The dialog can take up to 5 s to appear.
            Assert.True(Engine.RunUntil(() => Ui.Find("ModalDialog/confirmButton") != null, 5));
            Engine.RunFor(1);
            // While the dialog is up, neither the instruction stage nor the user menu shows behind
            // it.
            Assert.Null(Ui.Find("instructionsPanel/continueButton"));
            Assert.Null(Ui.Find("userIDMenu/createNewUserButton"));
            Assert.Contains("Failed to find the eye tracking device.", Ui.Texts());

            // Confirming the dialog lets the battery move on to its instruction stage.
            Input.QueueClick(Ui.Find("ModalDialog/confirmButton"));
            Assert.True(Engine.RunUntil(() => Ui.Find("instructionsPanel/continueButton") != null, 5));
            Input.QueueClick(Ui.Find("instructionsPanel/continueButton"));
            Assert.True(Engine.RunUntil(() => run.IsCompleted, 5));

            Assert.True(run.Result, string.Join("\n", Engine.Exceptions));
            // With no device, the battery still completes, but no eye tracking file is written.
            Assert.Empty(EyeTrackingLogs());
        }
    }
}
