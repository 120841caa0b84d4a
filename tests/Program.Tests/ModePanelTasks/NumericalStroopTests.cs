/*
 * Plays the NumericalStroop battery by reading the two cards' numbers, tapping the larger in the
 * first trial and the smaller in the second, and then leaving the rest alone. The taps are
 * recorded in order and compared with the logged responses and the summary counts.
 */
using System.Collections.Generic;
using System.Linq;
using LightJson;
using TMPro;
using Xunit;

namespace Program.Tests.ModePanelTasks
{
    /// <summary>
    /// The NumericalStroop battery from data/StandardBatteries (six pairs of numbers, 5 s each),
    /// run from the start scene: the larger card tapped, then the smaller, the rest left alone.
    /// </summary>
    [Collection("Unity frame loop")]
    public class NumericalStroopTests
    {
        /// <summary>
        /// Parses the card's child text, so a card that does not show a plain integer throws.
        /// </summary>
        private static int Number(string card) => int.Parse(Ui.Find(card + "/text").GetComponent<TMP_Text>().text);

        [Fact]
        public void LargerCardIsAHitSmallerAMissAndNoTapNoResponse()
        {
            ShippedBattery.Start("NumericalStroop").Settle();
            Ui.Click("continueButton");

            var tapped = new List<string>();
            foreach (bool larger in new[] { true, false })
            {
                Assert.True(Frames.RunUntil(() => Ui.Find("leftCard") != null, 5));
                bool leftLarger = Number("leftCard") > Number("rightCard");
                // The side to tap is chosen from which side is larger: with left 7 and right 3, a
                // wanted larger gives "Left" and a wanted smaller gives "Right".
                tapped.Add(leftLarger == larger ? "Left" : "Right");
                Assert.True(Ui.Click(tapped.Last() == "Left" ? "leftCard" : "rightCard"));
                // Waiting for the cards to go keeps the next loop from reading the same pair
                // again.
                Assert.True(Frames.RunUntil(() => Ui.Find("leftCard") == null, 5));
            }
            // 40 s leaves room for the four untapped 5 s trials and the end screen.
            Assert.True(Frames.RunUntil(() => Ui.Find("continueButton") != null, 40));
            Ui.Click("continueButton");
            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);
            Assert.Empty(Frames.Exceptions);

            List<JsonObject> trials = ShippedBattery.Entries("NumericalStroopTrial").Where(x => x.ContainsKey("Trial")).ToList();
            Assert.Equal(tapped.Concat(Enumerable.Repeat("None", 4)), trials.Select(x => x["Response"].AsString));
            Assert.Equal(new[] { true, false, false, false, false, false }, trials.Select(x => x["Correct"].AsBoolean));
            // Untapped trials log a reaction time of -1.
            Assert.All(trials.Skip(2), x => Assert.Equal(-1, x["ReactionTime"].AsNumber));
            JsonObject summary = ShippedBattery.Summary("NumericalStroop");
            Assert.Equal(new[] { 6, 1, 1, 4 }, new[] { "TotalTrials", "Hits", "Misses", "NoResponse" }.Select(x => summary[x].AsInteger));
        }
    }
}
