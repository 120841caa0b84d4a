using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.Users;
using Serialization;
using Start;
using UnityEngine;

namespace Program.Tests.MNRead
{
    /// <summary>
    /// A shipped battery run through BatteryManager on the start scene of a new data folder, as a
    /// logged-in user, and what its logs hold.
    /// </summary>
    internal static class ShippedBattery
    {
        public static StartScene Start(string batteryName)
        {
            string data = Path.Combine(Frames.Reset(), "data");
            StartScene scene = StartScene.Build(data);
            scene.Settle();
            if (!PlayerData.GetUserNames().Contains("Tester")) PlayerData.AddUser("Tester", "Tester");
            PlayerData.LogIn("Tester");
            BatteryManager.RunBattery(BatterySerialization.GetBattery(batteryName), scene.MenuManager, null);
            return scene;
        }

        public static GameObject Active(string pathOrName) => Engine.FindGameObject(pathOrName, false);

        /// <summary>Passes an instruction or tutorial screen; false when none shows.</summary>
        public static bool Continue()
        {
            GameObject next = new[] { "Continue", "continueButton" }
                .Select(x => Engine.GameObjects.FirstOrDefault(g => g.name == x && g.activeInHierarchy)).FirstOrDefault(x => x != null);
            if (next != null) Input.QueueClick(next);
            return next != null;
        }

        /// <summary>The entries of the log files in this folder (a task's trial log, "Battery").</summary>
        public static List<JsonObject> Entries(string logName)
        {
            return Directory.GetFiles(Path.Combine(LogManager.UserLogDirectory, logName), "*.json")
                .Select(x => JsonReader.Parse(File.ReadAllText(x)).AsJsonObject)
                .SelectMany(x => x["Data"].AsJsonArray.Select(e => e.AsJsonObject))
                .ToList();
        }

        /// <summary>The data of the battery log's entry of this name.</summary>
        public static JsonObject Summary(string name) =>
            Entries("Battery").Single(x => x["Name"].AsString == name)["Data"].AsJsonObject;

        public static List<JsonObject> Trials(string logName) =>
            Entries(logName).Where(x => x["Event"].AsString == "Trial").ToList();
    }
}
