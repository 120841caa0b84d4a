using System.Collections.Generic;
using System.Linq;
using LightJson;
using Program.Tests.MNRead;
using UnityEngine;
using Xunit;

namespace Program.Tests.NewMuri
{
    /// <summary>
    /// The shipped hub battery from the start scene: each part shows its card and Start button,
    /// and a started part runs on its own panel with the hub's settings and hands back to the hub.
    /// </summary>
    [Collection("Unity frame loop")]
    public class NewMuriHubTests
    {
        [Fact]
        public void TheHubRunsAStartedPartToItsEndAndPassesOverOneLeftUnstarted()
        {
            var scene = ShippedBattery.Start("NewMuriHub");

            // The first part is started and its two probes answered Yes (right, then wrong); the
            // second part's Start is left past the hub's 10 s timeout.
            int parts = 0, probes = 0;
            for (int step = 0; step < 200 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                GameObject start = ShippedBattery.Active("StartPart");
                GameObject yes = ShippedBattery.Active("YesButton");
                if (start != null && start.GetComponent<UnityEngine.UI.Button>().IsInteractable())
                {
                    if (++parts == 2) Engine.RunFor(11);
                    else Input.QueueClick(start);
                }
                else if (yes != null && yes.GetComponent<UnityEngine.UI.Button>().IsInteractable() && probes < 2)
                {
                    probes++;
                    Input.QueueClick(yes);
                }
                else ShippedBattery.Continue();
            }

            Assert.True(BatteryManager.LastRunCompleted);
            List<JsonObject> hub = ShippedBattery.Trials("MuriHubTrial");
            Assert.Equal(new[] { "Sternberg", "Sternberg" }, hub.Select(x => x["Part"].AsString));
            Assert.Equal(new[] { true, false }, hub.Select(x => x["Completed"].AsBoolean));
            Assert.Equal(new[] { false, true }, hub.Select(x => x["TimedOut"].AsBoolean));
            List<JsonObject> part = ShippedBattery.Trials("NewDmccSternberg");
            Assert.Equal(new[] { 0, 0 }, part.Select(x => x["Response"].AsInteger));
            Assert.Equal(new[] { true, false }, part.Select(x => x["IsCorrect"].AsBoolean));
            JsonObject summary = ShippedBattery.Summary("MuriHub");
            Assert.Equal(new[] { 2, 1, 0, 1 }, new[] { "TotalParts", "NumCompleted", "NumQuit", "NoResponse" }.Select(x => summary[x].AsInteger));
        }
    }
}
