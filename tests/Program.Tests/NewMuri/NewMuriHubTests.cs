using System.Collections.Generic;
using System.Linq;
using LightJson;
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
        public void TheHubRunsEachStartedPartToItsEndAndPassesOverOneLeftUnstarted()
        {
            var scene = ShippedBattery.Start("NewMuriHub");

            // Every part but the last is started; the first part's two probes are answered Yes
            // (right, then wrong), the other parts' trials are left to time out, and the last
            // part's Start is left past the hub's 10 s timeout.
            string[] parts = { "Sternberg", "StroopSquared", "SimonSquared", "Flanker", "Back2", "Stroop", "AxCpt", "CuedTaskSwitching" };
            int probes = 0;
            for (int step = 0; step < 2000 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                GameObject start = Ui.Find("StartPart");
                GameObject yes = Ui.Find("YesButton");
                if (start != null && start.GetComponent<UnityEngine.UI.Button>().IsInteractable())
                {
                    if (Ui.Find("partLabel").GetComponent<TMPro.TMP_Text>().text == "Switching Rules") Engine.RunFor(11);
                    else Input.QueueClick(start);
                }
                else if (yes != null && yes.GetComponent<UnityEngine.UI.Button>().IsInteractable() && probes < 2)
                {
                    probes++;
                    Input.QueueClick(yes);
                }
                else if (!ShippedBattery.Continue()) Engine.RunFor(0.5);
            }

            Assert.True(BatteryManager.LastRunCompleted);
            List<JsonObject> hub = ShippedBattery.Trials("MuriHubTrial");
            Assert.Equal(parts, hub.Select(x => x["Part"].AsString));
            Assert.Equal(parts.Select((x, i) => i < parts.Length - 1), hub.Select(x => x["Completed"].AsBoolean));
            Assert.True(hub.Last()["TimedOut"].AsBoolean);
            List<JsonObject> sternberg = ShippedBattery.Trials("NewDmccSternberg");
            Assert.Equal(new[] { 0, 0 }, sternberg.Select(x => x["Response"].AsInteger));
            Assert.Equal(new[] { true, false }, sternberg.Select(x => x["IsCorrect"].AsBoolean));
            // Each started part wrote its own trial log of the hub's trial list, its trials timed out.
            foreach (var (log, count) in new[] { ("NewVelveTorTrial", 2), ("NewLanneVo", 2), ("NewDalbeVia", 2), ("NewDmccStroop", 3) })
                Assert.Equal(Enumerable.Repeat(true, count), ShippedBattery.Trials(log).Select(x => x["TimedOut"].AsBoolean));
            Assert.Equal(new[] { "1", "2", "3", "4" }, ShippedBattery.Entries("Back2").Select(x => x["item_id"].AsString));
            Assert.Equal(4, ShippedBattery.Trials("NewDmccAxCpt").Count);
            JsonObject summary = ShippedBattery.Summary("MuriHub");
            Assert.Equal(new[] { 8, 7, 0, 1 }, new[] { "TotalParts", "NumCompleted", "NumQuit", "NoResponse" }.Select(x => summary[x].AsInteger));
        }
    }
}
