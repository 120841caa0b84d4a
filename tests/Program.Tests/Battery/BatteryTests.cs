/*
 * Drives the start scene's battery flow and user menu end to end, checking what the screen shows,
 * what BatteryManager reports and which logs reach disk. Each test interacts through Click, which
 * asserts that the named object is on screen and then settles the scene. The constructor resets
 * the engine and builds a scene on a fresh temporary data folder. Dispose aborts any battery still
 * running, resets again, logs out and deletes that folder, so no test sees another's users, timers
 * or logs.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using RALNOFEN.Users;
using Start;
using Stimuli;
using UnityEngine;
using Xunit;

namespace Program.Tests.Battery
{
    /// <summary>
    /// The start scene on a copy of the shipped data folder: batteries run through the
    /// BatteryManager, users are made through the user menu and the stand-in server.
    /// </summary>
    [Collection("Unity frame loop")]
    public class BatteryTests : IDisposable
    {
        /// <summary>
        /// The GUID gives every test its own data folder, since xUnit builds a new instance of the
        /// class for each test.
        /// </summary>
        private readonly string dataDirectory = Path.Combine(Path.GetTempPath(), "battery-tests-" + Guid.NewGuid().ToString("N"));
        private readonly StartScene scene;

        public BatteryTests()
        {
            // The engine is reset before the scene is built, so nothing a previous test left in
            // the frame loop leaks into this one.
            Engine.Reset();
            scene = StartScene.Build(dataDirectory);
            scene.Settle();
        }

        public void Dispose()
        {
            // BatteryManager is static, so a test that fails midway could leave a battery running;
            // aborting it here stops IsRunning from carrying over into the next test.
            BatteryManager.AbortBattery(false);
            Engine.Reset();
            PlayerData.LogOut();
            // DirectoryNotFoundException derives from IOException, so a folder that is already
            // gone or still in use is ignored and cleanup never fails the test.
            try { Directory.Delete(dataDirectory, true); } catch (IOException) { }
        }

        [Fact]
        public void ShippedBatteryRunsToItsEndAndPassesOverTheSwitchedOffStage()
        {
            // The task is checked only after the last stage: it completes on the final continue
            // click, and true marks a full run.
            Task<bool> run = scene.RunBattery("Welcome");
            scene.Settle();
            Assert.Contains("headerText: Welcome", scene.Screen());

            Click("continueButton");
            // The stage between them is switched off by its precursor, so "Ready" follows.
            Assert.Contains("headerText: Ready", scene.Screen());
            Assert.DoesNotContain("Never shown", scene.Screen());
            // By the time Ready shows, the shipped battery has started a timer keyed "Session".
            Assert.NotNull(CoreSessionTimer.SessionTimerManager.Instance.GetTimer("Session"));

            Click("continueButton");
            Assert.True(run.IsCompleted && run.Result);
            Assert.Contains("createNewUserButton: Create New User", scene.Screen());
            // Assert.Single requires exactly one battery log, searched through every subfolder of
            // Logs.
            string log = File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(dataDirectory, "Logs"), "Battery_*.json", SearchOption.AllDirectories)));
            Assert.Contains("\"BatteryEnd\"", log);
        }

        [Fact]
        public void BatteryWhoseLastStageIsSwitchedOffEndsAfterTheStageBefore()
        {
            var switchedOff = new InstructionsStageInfo("Off", "not shown");
            switchedOff.StagePrecursor = new BooleanConditionalStagePrecursor { RunStage = false };
            Task<bool> run = null;
            // The battery is built in code: a shown instruction stage, then one whose precursor
            // has RunStage false; it is started inside RunInFrame and the task is captured in the
            // closure.
            scene.RunInFrame(() => run = BatteryManager.RunBattery(new BatteryInfo("Two", new InstructionsStageInfo("On", "shown"), switchedOff), scene.MenuManager, null));
            scene.Settle();

            Click("continueButton");
            // One click is enough, because the switched-off last stage is passed over and the task
            // still completes true.
            Assert.True(run.IsCompleted && run.Result);
            Assert.False(BatteryManager.IsRunning);
        }

        [Fact]
        public void IncrementProgressStagesAddToTheVariableThatALaterStagesPrecursorReads()
        {
            // This test uses the scene returned by ShippedBattery.Start for the IncrementProgress
            // battery, not the field built in the constructor.
            StartScene started = ShippedBattery.Start("IncrementProgress");
            started.Settle();

            Ui.Click("continueButton");
            // 2 into "step"; then 1, and the value of "step", into "progress": the stage shown at 3
            // runs, and the last one, shown when it is not 3, is passed over.
            Assert.Contains("headerText: Progress 3", started.Screen());

            Ui.Click("continueButton");
            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);
        }

        [Fact]
        public void NewUserStartsTheSessionBatteryAndResumesItWhenSelectedAgain()
        {
            // Creating a user starts the session battery at once, which is why Welcome is on
            // screen straight afterwards.
            CreateUser("Carol", "DEMO");
            Assert.Contains("Carol", PlayerData.GetUserNames());
            Assert.Contains("headerText: Welcome", scene.Screen());

            // Left midway: the session stays in progress, and starting the user again offers to resume it.
            BatteryManager.AbortBattery(true);
            scene.Settle();
            Click("userButton");
            Click("startButton");
            Assert.Contains("headerText: Resume Session", scene.Screen());
            Click("confirmButton");
            Assert.True(BatteryManager.IsRunning);
            Assert.Contains("headerText: Welcome", scene.Screen());
        }

        [Fact]
        public void AddingAUserNameThatExistsShowsTheMenusErrorDialog()
        {
            // The user is added straight through PlayerData, so the menu's create flow then meets
            // a name that already exists.
            PlayerData.AddUser("Bob", "bob");

            CreateUser("Bob", "DEMO");

            Assert.Contains("ModalDialog/headerText: User Creation Error", scene.Screen());
            Assert.Contains("User already exists", scene.Screen());
            Assert.False(BatteryManager.IsRunning);
        }

        /// <summary>
        /// Answers the two dialogs in order: the name is typed and confirmed, then the study code;
        /// a failed Type fails the test.
        /// </summary>
        private void CreateUser(string name, string studyCode)
        {
            Click("createNewUserButton");
            Assert.True(scene.Type(name));
            Click("confirmButton");
            Assert.True(scene.Type(studyCode));
            Click("confirmButton");
        }

        /// <summary>
        /// Settling after the click lets the next screen read see the result of that click.
        /// </summary>
        private void Click(string pathOrName)
        {
            Assert.True(scene.Click(pathOrName), pathOrName + " is not on screen");
            scene.Settle();
        }
    }
}
