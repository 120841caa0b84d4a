/*
 * Exercises the framework's logging, runtime values, script parsing, user store and modal dialog,
 * with files redirected to a temporary persistentDataPath. The constructor and Dispose both log
 * out and clear logs, so no logged-in user or open log carries from one test to the next. Tests in
 * the same xUnit collection do not run in parallel, which matters because this shared static state
 * is touched by every test.
 */
using System;
using System.IO;
using System.Linq;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.Scripting;
using RALNOFEN.UI.Dialogs;
using RALNOFEN.Users;
using UnityEngine;
using Xunit;

namespace Program.Tests.Ralnofen
{
    /// <summary>
    /// The framework's jobs: logs, runtime values, users and the dialog. Each test works in a
    /// data folder of its own.
    /// </summary>
    [Collection("Unity frame loop")]
    public class RalnofenTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder.
        /// </summary>
        private readonly string dataFolder;

        public RalnofenTests()
        {
            Engine.Reset();
            // The "N" format gives 32 hex digits with no hyphens, which keeps the folder name
            // unique and free of separators.
            dataFolder = Path.Combine(Path.GetTempPath(), "ralnofen-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataFolder);
            // From here on, user and log files land under this folder; the asserted paths show
            // logs go to Logs/<logging name>/<log name>.
            Application.persistentDataPath = dataFolder;
            PlayerData.LogOut();
            LogManager.ClearAllLogs();
        }

        public void Dispose()
        {
            PlayerData.LogOut();
            LogManager.ClearAllLogs();
            // Only an IOException during cleanup is swallowed, so a file still held open does not
            // fail the test, while other errors still surface.
            try { Directory.Delete(dataFolder, true); } catch (IOException) { }
        }

        [Fact]
        public void GeneralLogIsWrittenUnderTheUsersLogFolderAndReadsBack()
        {
            Assert.True(PlayerData.AddUser("Ann", "ann01"));
            Assert.True(PlayerData.LogIn("Ann", LogManager.ClearAllLogs));

            GlobalRuntimeContext context = new GlobalRuntimeContext();
            context.SetValue("Level", 3);
            // The log name becomes the folder under the user's log directory; the written file
            // holds the stage info under StageInfo, the serialized context under ScriptContext,
            // and each logged object in order under Data.
            GeneralPartLog log = LogManager.CreateGeneralLog("GoNoGoTrial",
                new JsonObject { { "StageLabel", "Go" } }, context.Serialize(), null, false);
            log.LogJsonObject(new JsonObject { { "Event", "Start" } });
            log.LogJsonObject(new JsonObject { { "Trial", 1 }, { "Correct", true } });

            // The folder is named after the logging name "ann01", not the user name "Ann", and
            // Single requires exactly one file to exist there.
            string path = Directory.GetFiles(Path.Combine(dataFolder, "Logs", "ann01", "GoNoGoTrial")).Single();
            JsonObject file = JsonReader.Parse(File.ReadAllText(path)).AsJsonObject;
            Assert.Equal("Go", file["StageInfo"]["StageLabel"].AsString);
            Assert.Equal(3, file["ScriptContext"]["Level"].AsInteger);
            Assert.Equal(2, file["Data"].AsJsonArray.Count);
            Assert.True(file["Data"][1]["Correct"].AsBoolean);

            // Battery log entries nest the given object under "Data" in each element of the file's
            // Data array.
            LogManager.GetBatteryLog().LogJsonObject("GoNoGo", 1000, new JsonObject { { "NumCorrect", 7 } });
            string batteryPath = Directory.GetFiles(Path.Combine(dataFolder, "Logs", "ann01", "Battery")).Single();
            JsonObject battery = JsonReader.Parse(File.ReadAllText(batteryPath)).AsJsonObject;
            Assert.Equal(7, battery["Data"][0]["Data"]["NumCorrect"].AsInteger);
        }

        [Fact]
        public void ScriptDeclaresAndReadsRuntimeValues()
        {
            // The extern declaration becomes the script's single int dependency and the global
            // becomes its single declaration, as the next two assertions check.
            const string text = "extern int GoldCount;\n" +
                                "global bool Passed = false;\n" +
                                "bool RunStage()\n{\n    Passed = GoldCount >= 3;\n    return Passed && Max(GoldCount, 1) == GoldCount;\n}";
            Script script = ScriptParser.LexAndParseScript(text,
                new[] { new FunctionSignature("RunStage", typeof(bool), Array.Empty<ArgumentData>()) });
            Assert.Equal("Passed", script.GetDeclarations().Single().key);
            Assert.Equal(typeof(int), script.GetDependencies().Single().valueType);

            GlobalRuntimeContext context = new GlobalRuntimeContext();
            context.SetValue("GoldCount", 4);
            // With GoldCount 4, Passed = 4 >= 3 is true and Max(4, 1) == 4 holds, so the function
            // returns true and writes Passed back into the context.
            Assert.True(script.ExecuteFunction<bool>("RunStage", script.PrepareScript(context)));
            Assert.True(context.GetExistingValue<bool>("Passed"));

            ScriptParsingException error = Assert.Throws<ScriptParsingException>(() =>
                ScriptParser.LexAndParseScript("void Run()\n{\n    x = 1;\n}", new FunctionSignature("Run", typeof(void))));
            Assert.Equal(3, error.line);
            Assert.Equal(5, error.column);
        }

        [Fact]
        public void UsersArePersistedAndReloaded()
        {
            Assert.True(PlayerData.AddUser("Bo", "bo-log"));
            // A user name already taken is refused even when the logging name differs.
            Assert.False(PlayerData.AddUser("Bo", "other"));
            Assert.True(PlayerData.LogIn("Bo"));
            PlayerData.SetInt("ElementNumber", 5);
            PlayerData.SetJsonValue("Progress", new JsonObject { { "Level", 2 } });
            PlayerData.Save();
            PlayerData.LogOut();

            // The empty second argument does not matter here: Deserialize restores the logging
            // name from the file Save wrote.
            UserData reloaded = new UserData("Bo", "");
            Assert.True(reloaded.Deserialize());
            Assert.Equal("bo-log", reloaded.LoggingName);
            Assert.Equal(5, reloaded.GetInt("ElementNumber"));

            Assert.True(PlayerData.LogIn("Bo"));
            Assert.Equal("bo-log", PlayerData.LoggingName);
            Assert.Equal(2, PlayerData.GetJsonValue("Progress", new JsonObject()).AsJsonObject["Level"].AsInteger);
            Assert.Equal(new[] { "Bo" }, PlayerData.GetUserNames());

            Assert.True(PlayerData.DeleteUserData("Bo"));
            // Once its data is deleted, the user can no longer log in.
            Assert.False(PlayerData.LogIn("Bo"));
        }

        [Fact]
        public void DialogButtonsAnswerTheCallback()
        {
            // The answer is nullable so an unanswered dialog can be told apart from any response.
            ModalDialog.Response? answer = null;
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.YesNo, "Confirm Quit", "Are you sure?", r => answer = r);
            Assert.True(ModalDialog.IsShowing);
            Assert.Equal("Are you sure?", ModalDialog.Instance.Body);

            // In YesNo mode the cancel button answers No and closes the dialog.
            ModalDialog.Instance.CancelButton.onClick.Invoke();
            Assert.Equal(ModalDialog.Response.No, answer);
            Assert.False(ModalDialog.IsShowing);

            string typed = null;
            ModalDialog.ShowInputModal(ModalDialog.Mode.InputOKCancel, "Edit Session", "Enter a number.",
                (r, input) => { answer = r; typed = input; });
            // The text is set on the input field before confirming, and the callback receives it
            // along with Confirm.
            ModalDialog.Instance.Input.text = "12";
            ModalDialog.Instance.ConfirmButton.onClick.Invoke();
            Assert.Equal(ModalDialog.Response.Confirm, answer);
            Assert.Equal("12", typed);
        }
    }
}
