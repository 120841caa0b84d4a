using System.Collections.Generic;
using System.Linq;
using LightJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.ModePanelTasks
{
    /// <summary>
    /// The CorsiBlocks battery from data/StandardBatteries (simple Corsi, two sequences of two
    /// blocks), run through BatteryManager: the first sequence is tapped as cued, the second
    /// backwards.
    /// </summary>
    [Collection("Unity frame loop")]
    public class CorsiBlocksTests
    {
        private static Button Block(int index) => Ui.Find("corsiBlock" + (index + 1)).GetComponent<Button>();

        /// <summary>
        /// Runs frames until the blocks can be tapped; returns the blocks lit on the way, in
        /// order. A tap on the first lit block while it is lit is tried too.
        /// </summary>
        private static List<int> WatchCues()
        {
            var cued = new List<int>();
            int lit = -1;
            Assert.True(Frames.RunUntil(() =>
            {
                int now = Enumerable.Range(0, 12).FirstOrDefault(i => Block(i).image.color == Color.yellow, -1);
                if (now >= 0 && now != lit)
                {
                    cued.Add(now);
                    if (cued.Count == 1) Input.QueueClick(Block(now).gameObject);
                }
                lit = now;
                return Block(0).interactable;
            }, 30));
            return cued;
        }

        [Fact]
        public void OneSequenceRightAndOneWrongAreBothInTheTrialLog()
        {
            ShippedBattery.Start("CorsiBlocks").Settle();
            Ui.Click("continueButton");
            Frames.RunSeconds(6);
            Ui.Click("playButton");

            List<int> first = WatchCues();
            Assert.Equal(2, first.Count);
            foreach (int i in first) Ui.Click(Block(i).gameObject);
            Ui.Click("submitButton");

            List<int> second = WatchCues();
            Assert.Equal(2, second.Count);
            second.Reverse();
            foreach (int i in second) Ui.Click(Block(i).gameObject);
            Ui.Click("submitButton");

            Assert.True(Frames.RunUntil(() => Ui.Find("menuButton") != null, 5));
            Ui.Click("menuButton");
            Ui.Click("continueButton");
            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);
            Assert.Empty(Frames.Exceptions);

            List<JsonObject> trials = ShippedBattery.Files("SimpleCorsiTrial").Single()["Data"].AsJsonArray.Select(x => x.AsJsonObject).ToList();
            Assert.Equal(new[] { true, false }, trials.Select(x => x["perfect_answer"].AsBoolean));
            Assert.Equal(trials[0]["target_sequence"].AsString, trials[0]["response_sequence"].AsString);
            Assert.Equal(new string(trials[1]["target_sequence"].AsString.Reverse().ToArray()), trials[1]["response_sequence"].AsString);

            // The taps during the cues reached nothing: only the four answers and two submits.
            List<JsonObject> actions = ShippedBattery.Files("SimpleCorsiAction").Single()["Data"].AsJsonArray.Select(x => x.AsJsonObject).ToList();
            Assert.Equal(new[] { 1, 1, 9, 1, 1, 9 }, actions.Select(x => x["action"].AsInteger));
        }
    }
}
