using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.Users;
using Start;
using UnityEngine;

namespace Program.Tests
{
    /// <summary>
    /// A shipped battery (data/StandardBatteries) run as the start runs it on the start scene of a
    /// new data folder, as a logged-in user, and what its logs hold.
    /// </summary>
    internal static class ShippedBattery
    {
        /// <summary>
        /// The start scene on a new data folder (or on the one given, as it stands), which the build
        /// seeds with what ships as a first run does; settled, with the user logged in (added first
        /// when new). A seed is set for UnityEngine.Random just before the build.
        /// </summary>
        public static StartScene Build(string user = "Tester", string data = null, int? seed = null)
        {
            if (data == null) data = Path.Combine(Frames.Reset(), "data");
            else Engine.Reset();
            if (seed != null) UnityEngine.Random.InitState(seed.Value);
            StartScene scene = StartScene.Build(data);
            scene.Settle();
            if (!PlayerData.GetUserNames().Contains(user)) PlayerData.AddUser(user, user);
            PlayerData.LogIn(user);
            return scene;
        }

        /// <summary>
        /// The scene of <see cref="Build"/> with the battery started as <c>--battery</c> starts it
        /// (its files fetched first, then BatteryManager runs it in a frame).
        /// </summary>
        public static StartScene Start(string batteryName, string user = "Tester", string data = null, int? seed = null)
        {
            StartScene scene = Build(user, data, seed);
            scene.RunBattery(batteryName);
            return scene;
        }

        /// <summary>Passes an instruction or tutorial screen; false when none shows.</summary>
        public static bool Continue()
        {
            GameObject next = new[] { "Continue", "continueButton" }.Select(Ui.Active).FirstOrDefault(x => x != null);
            if (next != null) Input.QueueClick(next);
            return next != null;
        }

        /// <summary>
        /// The logged-in user's log files (under LogManager.UserLogDirectory) of one type (its
        /// folder; none when there is no folder), or all of them, in the order they were begun (by
        /// their first entry's time).
        /// </summary>
        public static List<JsonObject> Files(string logType = null)
        {
            string folder = logType == null ? LogManager.UserLogDirectory : Path.Combine(LogManager.UserLogDirectory, logType);
            if (!Directory.Exists(folder)) return new List<JsonObject>();
            return Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories)
                .Select(x => JsonReader.Parse(File.ReadAllText(x)).AsJsonObject)
                .Where(x => x != null && x["Data"].IsJsonArray)
                .OrderBy(x => x["Data"].AsJsonArray.Count > 0 && x["Data"].AsJsonArray[0]["Time"].IsNumber ? x["Data"].AsJsonArray[0]["Time"].AsNumber : 0)
                .ToList();
        }

        /// <summary>The entries of those files, in order.</summary>
        public static List<JsonObject> Entries(string logType = null) =>
            Files(logType).SelectMany(x => x["Data"].AsJsonArray.Select(e => e.AsJsonObject)).ToList();

        public static List<JsonObject> Trials(string logType) =>
            Entries(logType).Where(x => x["Event"].AsString == "Trial").ToList();

        /// <summary>The data of the battery log's entry of this name.</summary>
        public static JsonObject Summary(string name) =>
            Entries("Battery").Single(x => x["Name"].AsString == name)["Data"].AsJsonObject;
    }
}
