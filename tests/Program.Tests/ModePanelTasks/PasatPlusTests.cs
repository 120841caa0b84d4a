/*
 * Plays the PasatPlus battery by adding each shown digit to the one before it and choosing among
 * four sums: the first pick is the right sum, the second a wrong one. Later digits go unanswered.
 * The chosen values are compared with the logged responses, the logged sums and the summary
 * counts.
 */
using System.Collections.Generic;
using System.Linq;
using LightJson;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.ModePanelTasks
{
    /// <summary>
    /// The PasatPlus battery from data/StandardBatteries (ten digits after the first, 3 s apart,
    /// four sums to choose from), run from the start scene: the first sum chosen right, the
    /// second wrong, the rest left alone.
    /// </summary>
    [Collection("Unity frame loop")]
    public class PasatPlusTests
    {
        private static string Digit() => Ui.Find("PasatPlusEngine/digitText").GetComponent<Text>().text;

        [Fact]
        public void RightSumIsAHitWrongSumAMissAndNoChoiceNoResponse()
        {
            ShippedBattery.Start("PasatPlus").Settle();
            Ui.Click("continueButton");

            // The first digit has nothing before it to add to, so it only seeds previous.
            Assert.True(Frames.RunUntil(() => Digit() != "", 2));
            int previous = int.Parse(Digit());
            var chosen = new List<int>();
            foreach (bool right in new[] { true, false })
            {
                Assert.True(Frames.RunUntil(() => Ui.Find("choice1") != null, 4));
                int sum = previous + int.Parse(Digit());
                // The first choice whose label equals the sum is taken when right is true; when it
                // is false, the first choice whose label differs from the sum is taken.
                Button choice = Enumerable.Range(1, 4).Select(i => Ui.Find("choice" + i).GetComponent<Button>())
                    .First(x => (x.GetComponentInChildren<Text>().text == sum.ToString()) == right);
                chosen.Add(int.Parse(choice.GetComponentInChildren<Text>().text));
                Assert.True(Ui.Click(choice.gameObject));
                // The digit is read straight after the tap with no frame run, so it is the digit
                // just added, and it pairs with the next one.
                previous = int.Parse(Digit());
                Assert.True(Frames.RunUntil(() => Ui.Find("choice1") == null, 1));
            }
            Assert.True(Frames.RunUntil(() => Ui.Find("continueButton") != null, 30));
            Ui.Click("continueButton");
            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);
            Assert.Empty(Frames.Exceptions);

            List<JsonObject> trials = ShippedBattery.Entries("PasatPlusTrial").Where(x => x.ContainsKey("Trial")).ToList();
            // The eight unanswered trials log -1 as the response.
            Assert.Equal(chosen.Concat(Enumerable.Repeat(-1, 8)), trials.Select(x => x["Response"].AsInteger));
            Assert.Equal(new[] { true, false }.Concat(Enumerable.Repeat(false, 8)), trials.Select(x => x["Correct"].AsBoolean));
            // Every row, answered or not, logs the sum of the digit and the one before it, e.g. 4
            // then 7 gives 11.
            Assert.All(trials, x => Assert.Equal(x["PreviousDigit"].AsInteger + x["Digit"].AsInteger, x["CorrectSum"].AsInteger));
            JsonObject summary = ShippedBattery.Summary("PasatPlus");
            // Ten trials: one hit, one miss and eight with no response.
            Assert.Equal(new[] { 10, 1, 1, 8 }, new[] { "TotalTrials", "Hits", "Misses", "NoResponse" }.Select(x => summary[x].AsInteger));
        }
    }
}
