using System.Collections.Generic;
using System.IO;
using System.Linq;
using GoNoGoGamified;
using LightJson;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.GoNoGoGamified
{
    /// <summary>
    /// The GoNoGoGamified battery from data/StandardBatteries, run through BatteryManager on the
    /// start scene: its stage plays in the game scene, answered by tapping the game's collectibles.
    /// </summary>
    [Collection("Unity frame loop")]
    public class GoNoGoGamifiedBatteryTests
    {
        private static Collectible ShownCollectible() =>
            Engine.GameObjects.Select(x => x.GetComponent<Collectible>()).FirstOrDefault(x => x != null && x.gameObject.activeInHierarchy);

        [Fact]
        public void GamifiedBatteryLogsTappedGoAndWithheldNoGoAsCorrect()
        {
            StartScene scene = ShippedBattery.Start("GoNoGoGamified", "Admin");

            // The items come green, red, green, red: tap the first, leave the second and third, tap
            // the fourth.
            var taps = new[] { true, false, false, true };
            int shown = 0;
            Collectible last = null;
            for (int step = 0; step < 2000 && BatteryManager.IsRunning; step++)
            {
                Engine.RunFor(0.1);
                Collectible collectible = ShownCollectible();
                if (collectible != null && collectible != last)
                {
                    if (shown < taps.Length && taps[shown]) Input.QueueClick(collectible.transform.Find("button").gameObject);
                    shown++;
                }
                last = collectible;
                GameObject next = Ui.Active("continueButton");
                if (next != null) Input.QueueClick(next);
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.Empty(Engine.Exceptions);
            Assert.Equal(4, shown);

            List<JsonObject> trials = ShippedBattery.Entries("GoNoGoTrial").Where(x => x["CollectibleResponse"].IsJsonObject).ToList();
            Assert.Equal(new[] { true, true, false, false }, trials.Select(e => e["CollectibleResponse"]["IsCorrect"].AsBoolean));
            Assert.Equal(new[] { false, true, true, false }, trials.Select(e => e["CollectibleResponse"]["TimedOut"].AsBoolean));
            // The tapped red item is the false alarm, the red one left the correct rejection.
            JsonObject summary = ShippedBattery.Summary("GoNoGo");
            Assert.Equal(1, summary["FalseAlarms"].AsInteger);
            Assert.Equal(1, summary["CorrectRejections"].AsInteger);
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
