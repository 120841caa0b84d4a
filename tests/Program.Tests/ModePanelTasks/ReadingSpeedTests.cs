using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.Users;
using Serialization;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.ModePanelTasks
{
    /// <summary>
    /// The ReadingSpeed battery from data/StandardBatteries (a nine-word story, three chunks),
    /// run through BatteryManager on the start scene and read with the Next button.
    /// </summary>
    [Collection("Unity frame loop")]
    public class ReadingSpeedTests
    {
        internal static StartScene RunShipped(string battery)
        {
            Engine.Reset();
            string data = Path.Combine(Path.GetTempPath(), "program-tests", battery + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(Path.Combine(data, "StandardBatteries"));
            File.Copy(Path.Combine(StartScene.FindDataDirectory(), "StandardBatteries", battery + ".json"),
                Path.Combine(data, "StandardBatteries", battery + ".json"));
            StartScene scene = StartScene.Build(data);
            scene.Settle();
            if (!PlayerData.GetUserNames().Contains("Tester")) PlayerData.AddUser("Tester", "Tester");
            PlayerData.LogIn("Tester");
            BatteryManager.RunBattery(BatterySerialization.GetBattery(battery), scene.MenuManager, null);
            scene.Settle();
            return scene;
        }

        /// <summary>The log files under the user's log folder, by log type.</summary>
        internal static List<JsonObject> Logs(string logType) =>
            Directory.GetFiles(Path.Combine(LogManager.UserLogDirectory, logType), "*.json")
                .Select(x => JsonReader.Parse(File.ReadAllText(x)).AsJsonObject).ToList();

        [Fact]
        public void ThreeChunksLogThreeTrialsAndTheWordsPerMinute()
        {
            RunShipped("ReadingSpeed");
            Ui.Click("continueButton");
            string text = Ui.Texts().First(x => x.StartsWith("The"));
            Assert.Equal("The old fox", text);

            // A press within the 250 ms delay after a chunk is shown is ignored.
            Frames.RunSeconds(0.5);
            Ui.Click("nextButton");
            Ui.Click("nextButton");
            Assert.Contains("walked slowly through", Ui.Texts());
            Frames.RunSeconds(0.5);
            Ui.Click("nextButton");
            Assert.Contains("the quiet forest.", Ui.Texts());
            Frames.RunSeconds(0.5);
            Ui.Click("nextButton");
            Ui.Click("continueButton");

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);
            JsonArray events = Logs("ReadingSpeedTaskEvents").Single()["Data"].AsJsonArray;
            List<JsonObject> trials = events.Select(x => x.AsJsonObject).Where(x => x["Event"].AsString == "Trial").ToList();
            Assert.Equal(new[] { "The old fox", "walked slowly through", "the quiet forest." }, trials.Select(x => x["Words"].AsString));
            Assert.Equal("End", events.Last()["Event"].AsString);

            JsonObject summary = Logs("Battery").Single()["Data"].AsJsonArray
                .Select(x => x.AsJsonObject).Single(x => x["Name"].AsString == "ReadingSpeed")["Data"].AsJsonObject;
            Assert.Equal(9, summary["WordCount"].AsInteger);
            double minutes = (events.Last()["t"].AsNumber - events.First()["t"].AsNumber) / 60000;
            Assert.Equal(9 / minutes, summary["WordsPerMinute"].AsNumber, 0);
        }
    }
}
