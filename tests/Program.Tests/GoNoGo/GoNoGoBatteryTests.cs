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
    /// The GoNoGo battery from data/StandardBatteries, run through BatteryManager on the start
    /// scene and answered by tapping the collectible's button.
    /// </summary>
    [Collection("Unity frame loop")]
    public class GoNoGoBatteryTests
    {
        /// <summary>True while a collectible shape is on screen.</summary>
        private static bool ShapeShown() =>
            Engine.GameObjects.Select(x => x.GetComponent<GoNoGoTaskViewCollectibleStim>())
                .Any(x => x != null && x.gameObject.activeInHierarchy && x.shape != null && x.shape.gameObject.activeInHierarchy);

        [Fact]
        public void GoNoGoBatteryScoresTapsOnGoAndWithheldNoGoAsCorrectAndCountsFalseAlarms()
        {
            StartScene scene = ShippedBattery.Start("GoNoGo");

            var panel = (TaskModePanel)scene.MenuManager.GetModePanel("GoNoGoTaskModePanel");
            var response = ((GoNoGoTaskControllerViewElements)panel.controllerViewElements).TaskViewElements.ResponseViewElements;

            // The shapes come green, red, green, red: tap the first two, leave the last two.
            var taps = new[] { true, true, false, false };
            int shown = 0;
            bool wasShown = false;
            for (int step = 0; step < 2000 && BatteryManager.IsRunning; step++)
            {
                Engine.RunFor(0.1);
                bool isShown = ShapeShown();
                if (isShown && !wasShown)
                {
                    if (shown < taps.Length && taps[shown]) Input.QueueClick(response.button.gameObject);
                    shown++;
                }
                wasShown = isShown;
                GameObject next = Ui.Active("Continue") ?? Ui.Active("continueButton");
                if (next != null && !isShown) Input.QueueClick(next);
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.Equal(4, shown);

            List<JsonObject> entries = ShippedBattery.Entries();
            List<JsonObject> trials = entries.Where(e => e["CollectibleResponse"].IsJsonObject).ToList();
            Assert.Equal(new[] { true, false, false, true }, trials.Select(e => e["CollectibleResponse"]["IsCorrect"].AsBoolean));

            // The summary in the battery log: the missed go and the tapped no-go are both misses;
            // the tapped no-go is the false alarm, the withheld one the correct rejection.
            JsonObject summary = entries.Single(e => e["Name"].AsString == "GoNoGo" && e["Data"].IsJsonObject)["Data"].AsJsonObject;
            Assert.Equal(4, summary["TotalTrials"].AsInteger);
            Assert.Equal(2, summary["Hits"].AsInteger);
            Assert.Equal(2, summary["Misses"].AsInteger);
            Assert.Equal(1, summary["FalseAlarms"].AsInteger);
            Assert.Equal(1, summary["CorrectRejections"].AsInteger);
            Assert.Equal(0.5, summary["TotalAccuracy"].AsNumber);
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
