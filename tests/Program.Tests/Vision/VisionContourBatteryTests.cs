/*
 * Runs the VisionContour battery as "Admin" and plays its contour task by polling the scene every
 * 0.1 of engine time. It taps the circle on the first trial and a gabor off the circle on the
 * second, and clicks any continue button that appears. It then checks the results text, the
 * per-trial log of the first task and the progression's logged events.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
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
        [Fact]
        public void ContourBatteryScoresTapsOnTheCircleAndFeedsResultsAndProgression()
        {
            StartScene scene = ShippedBattery.Start("VisionContour", "Admin");
            string data = scene.DataDirectory;

            // First task: tap the circle in trial 1, a gabor off it in trial 2, nothing after.
            int trial = 0;
            // A trial is counted once, on the first step its "Contour 1" object differs from the
            // one seen on the previous step.
            GameObject lastContour = null;
            string results = null;
            // The step cap bounds the test if the battery never finishes.
            for (int step = 0; step < 3000 && BatteryManager.IsRunning; step++)
            {
                Engine.RunFor(0.1);
                GameObject contour = Ui.Active("Contour 1");
                if (contour != null && contour != lastContour)
                {
                    trial++;
                    if (trial == 1) Input.QueueClick(contour);
                    if (trial == 2) Input.QueueClick(Engine.GameObjects.First(x => x.name.StartsWith("Gabor ") && x.activeInHierarchy));
                }
                lastContour = contour;
                // The ??= keeps the first results text seen, even after the screen moves on.
                results ??= Ui.Active("resultsText")?.GetComponent<UnityEngine.UI.Text>().text;
                GameObject next = Ui.Active("continueButton");
                // Clicking any continue button advances past instruction and results screens
                // without tracking which one is showing.
                if (next != null) Input.QueueClick(next);
            }

            Assert.False(BatteryManager.IsRunning);
            // On failure the message lists every exception the engine caught.
            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.Empty(Engine.Exceptions);
            Assert.Equal("Gold: 1  Silver: 0  Bronze: 0  Miss: 3", results);

            // TakeWhile stops at the first entry whose Event is a string, so only the first task's
            // trial entries are kept.
            List<JsonObject> first = ShippedBattery.Entries("GaborContourTask").TakeWhile(x => !x["Event"].IsString).ToList();
            Assert.Equal(new[] { true, true, false, false }, first.Select(x => x["Tapped"].AsBoolean));
            Assert.Equal(new[] { true, false, false, false }, first.Select(x => x["Found"].AsBoolean));
            // Trial 2 was tapped but not found, since the tapped gabor lay off the circle; the
            // values below go 0.0, 0.1 after the find, then back to 0.0 and stay there.
            Assert.Equal(new[] { "Gold", "Miss", "Miss", "Miss" }, first.Select(x => x["Medal"].AsString));
            // Found goes a level harder, a miss back.
            Assert.Equal(new[] { 0.0, 0.1, 0.0, 0.0 }, first.Select(x => x["Value"].AsNumber));

            List<JsonObject> progression = ShippedBattery.Entries("ContourProgression");
            Assert.Contains(progression, x => x["Event"].AsString == "FinishTaskStage");
            Assert.Contains(progression, x => x["Event"].AsString == "SessionFinishing");
            // TakeLast(2) keeps the two final results stages, which must be the mode results
            // followed by the session results.
            Assert.Equal(new[] { "VisionGameModeResultsGroup", "VisionSessionResultsGroup" },
                progression.Where(x => x["Event"].AsString == "ShowResultsStage").Select(x => x["Results"].AsString).TakeLast(2));
            Directory.Delete(data, true);
        }
    }
}
