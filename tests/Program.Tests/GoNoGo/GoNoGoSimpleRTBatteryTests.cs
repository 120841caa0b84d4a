using System.Collections.Generic;
using System.IO;
using System.Linq;
using GoNoGo;
using LightJson;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.GoNoGo
{
    /// <summary>
    /// The GoNoGoSimpleRT battery from data/StandardBatteries: two simple reaction time GoNoGo
    /// stages, a practice stage (practice, a remedial round after a missed practice circle) then
    /// an assessment stage, tapped by the response button.
    /// </summary>
    [Collection("Unity frame loop")]
    public class GoNoGoSimpleRTBatteryTests
    {
        private static bool ShapeShown() =>
            Engine.GameObjects.Select(x => x.GetComponent<GoNoGoTaskViewCollectibleStim>())
                .Any(x => x != null && x.gameObject.activeInHierarchy && x.shape != null && x.shape.gameObject.activeInHierarchy);

        /// <summary>The response windows, in seconds, of the BasicRTTrial logs' trials in order.</summary>
        private static double[] Windows() =>
            ShippedBattery.Files("BasicRTTrial").SelectMany(f => f["Data"].AsJsonArray.Where(e => e["CollectibleTrial"].IsJsonObject)
                .Select(e => System.Math.Round(e["CollectibleTrial"]["Collectible"]["VisibleDuration"].AsNumber, 2))).ToArray();

        [Fact]
        public void AMissedPracticeCircleBringsTheRemedialRoundBeforeTheAssessment()
        {
            StartScene scene = ShippedBattery.Start("GoNoGoSimpleRT");
            var panel = (TaskModePanel)scene.MenuManager.GetModePanel("GoNoGoTaskModePanel");
            GameObject button = ((GoNoGoTaskControllerViewElements)panel.controllerViewElements).TaskViewElements.ResponseViewElements.button.gameObject;

            // Practice stage: tap, miss; remedial: tap, tap; assessment stage: tap, tap. A tap
            // comes 0.3 s after the circle shows (earlier than 0.15 s would not count).
            var taps = new[] { true, false, true, true, true, true };
            int shown = 0, stepsShown = -1;
            for (int step = 0; step < 3000 && BatteryManager.IsRunning; step++)
            {
                Engine.RunFor(0.1);
                if (!ShapeShown()) stepsShown = -1;
                else if (++stepsShown == 0) shown++;
                else if (stepsShown == 3 && taps[shown - 1]) Input.QueueClick(button);
                GameObject next = Ui.Active("GoNoGoReadyButton") ?? Ui.Active("continueButton");
                if (next != null) Input.QueueClick(next);
            }

            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.Equal(6, shown);
            List<JsonObject> logs = ShippedBattery.Files("BasicRTTrial");
            string[][] results = logs.Select(f => f["Data"].AsJsonArray.Select(e => e.AsJsonObject)
                .Where(e => e["CollectibleResponse"].IsJsonObject)
                .Select(e => e["CollectibleResponse"]["ResponseEvaluationResult"].AsString).ToArray()).ToArray();
            Assert.Equal(new[] { new[] { "Correct", "Late" }, new[] { "Correct", "Correct" }, new[] { "Correct", "Correct" } }, results);

            // The practice stage's window is its 1500 ms; the assessment stage's starts at its
            // 1000 ms and narrows by 100 ms after a hit.
            Assert.Equal(new[] { 1.5, 1.5, 1.5, 1.5, 1, 0.9 }, Windows());
            List<JsonObject> summaries = ShippedBattery.Entries("Battery").Where(e => e["Name"].AsString == "BasicRT").Select(e => e["Data"].AsJsonObject).ToList();
            Assert.Equal(new[] { 1, 2, 2 }, summaries.Select(x => x["Hits"].AsInteger));
            Assert.Equal(new[] { 1, 0, 0 }, summaries.Select(x => x["Misses"].AsInteger));
            Directory.Delete(scene.DataDirectory, true);
        }

        [Fact]
        public void APassedPracticeEndsItsStageAndIsNotRunAgain()
        {
            StartScene scene = ShippedBattery.Start("GoNoGoSimpleRT");
            var panel = (TaskModePanel)scene.MenuManager.GetModePanel("GoNoGoTaskModePanel");
            GameObject button = ((GoNoGoTaskControllerViewElements)panel.controllerViewElements).TaskViewElements.ResponseViewElements.button.gameObject;
            int shown = 0, stepsShown = -1;
            for (int step = 0; step < 3000 && BatteryManager.IsRunning; step++)
            {
                Engine.RunFor(0.1);
                if (!ShapeShown()) stepsShown = -1;
                else if (++stepsShown == 0) shown++;
                else if (stepsShown == 3) Input.QueueClick(button);
                if (Ui.Active("continueButton") != null) Input.QueueClick(Ui.Active("continueButton"));
            }

            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.Equal(4, shown);
            Assert.Equal(new[] { 1.5, 1.5, 1, 0.9 }, Windows());
            Assert.Equal(new[] { 2, 2 }, ShippedBattery.Entries("Battery").Where(e => e["Name"].AsString == "BasicRT").Select(e => e["Data"]["Hits"].AsInteger));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
