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

namespace Program.Tests.Vision
{
    /// <summary>
    /// The VisionContour battery from data/StandardBatteries, run through BatteryManager on the
    /// start scene: the contour task answered by tapping gabors, its results screen, then the
    /// contour progression over the same stages.
    /// </summary>
    [Collection("Unity frame loop")]
    public class VisionContourBatteryTests
    {
        private static GameObject Active(string name) =>
            Engine.GameObjects.FirstOrDefault(x => x.name == name && x.activeInHierarchy);

        private static List<JsonObject> Entries(string data, string category) =>
            Directory.GetFiles(Path.Combine(data, "Logs", "Admin", category), "*.json").OrderBy(x => x)
                .SelectMany(x => JsonReader.Parse(File.ReadAllText(x))["Data"].AsJsonArray).Select(x => x.AsJsonObject).ToList();

        [Fact]
        public void ContourBatteryScoresTapsOnTheCircleAndFeedsResultsAndProgression()
        {
            Engine.Reset();
            string data = Path.Combine(Path.GetTempPath(), "contour-" + Guid.NewGuid().ToString("N"));
            StartScene scene = StartScene.Build(data);
            scene.Settle();
            PlayerData.LogIn("Admin");
            BatteryManager.RunBattery(BatterySerialization.GetBattery("VisionContour"), scene.MenuManager, null);

            // First task: tap the circle in trial 1, a gabor off it in trial 2, nothing after.
            int trial = 0;
            GameObject lastContour = null;
            string results = null;
            for (int step = 0; step < 3000 && BatteryManager.IsRunning; step++)
            {
                Engine.RunFor(0.1);
                GameObject contour = Active("Contour 1");
                if (contour != null && contour != lastContour)
                {
                    trial++;
                    if (trial == 1) Input.QueueClick(contour);
                    if (trial == 2) Input.QueueClick(Engine.GameObjects.First(x => x.name.StartsWith("Gabor ") && x.activeInHierarchy));
                }
                lastContour = contour;
                results ??= Active("resultsText")?.GetComponent<UnityEngine.UI.Text>().text;
                GameObject next = Active("continueButton");
                if (next != null) Input.QueueClick(next);
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.Empty(Engine.Exceptions);
            Assert.Equal("Gold: 1  Silver: 0  Bronze: 0  Miss: 3", results);

            List<JsonObject> first = Entries(data, "GaborContourTask").TakeWhile(x => !x["Event"].IsString).ToList();
            Assert.Equal(new[] { true, true, false, false }, first.Select(x => x["Tapped"].AsBoolean));
            Assert.Equal(new[] { true, false, false, false }, first.Select(x => x["Found"].AsBoolean));
            Assert.Equal(new[] { "Gold", "Miss", "Miss", "Miss" }, first.Select(x => x["Medal"].AsString));
            // Found goes a level harder, a miss back.
            Assert.Equal(new[] { 0.0, 0.1, 0.0, 0.0 }, first.Select(x => x["Value"].AsNumber));

            List<JsonObject> progression = Entries(data, "ContourProgression");
            Assert.Contains(progression, x => x["Event"].AsString == "FinishTaskStage");
            Assert.Contains(progression, x => x["Event"].AsString == "SessionFinishing");
            Assert.Equal(new[] { "VisionGameModeResultsGroup", "VisionSessionResultsGroup" },
                progression.Where(x => x["Event"].AsString == "ShowResultsStage").Select(x => x["Results"].AsString).TakeLast(2));
            Directory.Delete(data, true);
        }
    }
}
