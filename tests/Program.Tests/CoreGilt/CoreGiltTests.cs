using System.Collections.Generic;
using System.IO;
using System.Linq;
using CoreGilt;
using LightJson;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.CoreGilt
{
    /// <summary>
    /// The CoreGilt battery from data/StandardBatteries, run through BatteryManager on the start
    /// scene and answered with clicks on the letter buttons and Submit, the skip key and one
    /// timeout.
    /// </summary>
    [Collection("Unity frame loop")]
    public class CoreGiltTests
    {
        private static GameObject Find(string name) => Engine.FindGameObject(name, true);

        /// <summary>The letter is on screen and the choices take answers.</summary>
        private static bool ChoicesActive() =>
            Find("GiltLetter").activeInHierarchy && Find("GiltChoice1").GetComponent<GeneralResponseButton>().IsInteractable;

        /// <summary>The letter the shown picture is of, from its name (e.g. "D_40").</summary>
        private static string ShownLetter() => Find("GiltLetter").GetComponent<Image>().sprite.name.Substring(0, 1);

        private static GameObject ChoiceButton(string letter) =>
            Enumerable.Range(1, 4).Select(i => Find("GiltChoice" + i))
                .First(x => x.GetComponent<GeneralResponseButton>().labelText.text == letter);

        [Fact]
        public void CoreGiltBatteryLogsEachAnswerSkipAndTimeoutAndSummarisesPerDifficulty()
        {
            StartScene scene = ShippedBattery.Start("CoreGilt", seed: 7);

            // Practice: a Submit before any choice (ignored) then the right letter, a wrong letter,
            // the skip key. Remedial (which follows a practice miss): a timeout, then right twice.
            // Assessment: right, wrong, right.
            var plan = new[] { "submitFirst", "wrong", "skip", "timeout", "right", "right", "right", "wrong", "right" };
            var expected = new List<(string response, bool correct, bool timedOut)>();
            int trial = 0;
            for (int step = 0; step < 400 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                if (ChoicesActive() && trial < plan.Length)
                {
                    string letter = ShownLetter();
                    string wrong = new[] { "C", "D", "O", "U" }.First(x => x != letter);
                    switch (plan[trial++])
                    {
                        case "submitFirst":
                            Ui.Click("GiltSubmit");
                            Ui.Click(ChoiceButton(letter));
                            Ui.Click("GiltSubmit");
                            expected.Add((letter, true, false));
                            break;
                        case "right":
                            Ui.Click(ChoiceButton(letter));
                            Ui.Click("GiltSubmit");
                            expected.Add((letter, true, false));
                            break;
                        case "wrong":
                            Ui.Click(ChoiceButton(wrong));
                            Ui.Click("GiltSubmit");
                            expected.Add((wrong, false, false));
                            break;
                        case "skip":
                            Ui.Key(KeyCode.Q);
                            expected.Add(("Skip", false, false));
                            break;
                        case "timeout":
                            Engine.RunFor(9);
                            expected.Add(("", false, true));
                            break;
                    }
                    continue;
                }
                ShippedBattery.Continue();
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);

            List<JsonObject> entries = ShippedBattery.Entries();
            List<JsonObject> trials = entries.Where(x => x["Event"].AsString == "Trial").ToList();
            Assert.Equal(expected.Select(x => x.response), trials.Select(x => x["Response"].AsString));
            Assert.Equal(expected.Select(x => x.correct), trials.Select(x => x["IsCorrect"].AsBoolean));
            Assert.Equal(expected.Select(x => x.timedOut), trials.Select(x => x["TimedOut"].AsBoolean));
            // The fixed algorithm's levels 2, 4 and 6 in each block, at 20, 40 and 60 % fragmentation.
            Assert.Equal(new[] { 2, 4, 6, 2, 4, 6, 2, 4, 6 }, trials.Select(x => x["Stimulus"]["Difficulty"].AsInteger));
            Assert.All(trials, x => Assert.Equal(x["Stimulus"]["Letter"].AsString, x["CorrectResponse"].AsString));

            List<JsonObject> summaries = entries.Where(x => x["Name"].AsString == "CoreGilt" && x["Data"].IsJsonObject)
                .Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(3, summaries.Count);
            Assert.Equal(1, summaries[1]["NoResponse"].AsInteger);
            JsonObject assessment = summaries[2];
            Assert.Equal(new[] { 2, 4, 6 }, assessment["DataPerDifficulty"].AsJsonArray.Select(x => x["Difficulty"].AsInteger));
            // Level 2 passes and level 4 fails, so both lines stop at level 2's 20 % fragmentation,
            // and the letter thresholds count level 2's accuracy of 1 alone: 1 / 10^0.25.
            Assert.Equal(0.2, assessment["ThresholdByLine60"].AsNumber, 6);
            Assert.Equal(0.2, assessment["ThresholdByLine80"].AsNumber, 6);
            Assert.Equal(1 / System.Math.Pow(10, 0.25), assessment["ThresholdByLetter60"].AsNumber, 6);
            Directory.Delete(scene.DataDirectory, true);
        }

        [Fact]
        public void CoreGiltBatterySkipsTheRemedialAfterAPerfectPractice()
        {
            StartScene scene = ShippedBattery.Start("CoreGilt", seed: 7);
            for (int step = 0; step < 400 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                if (ChoicesActive())
                {
                    Ui.Click(ChoiceButton(ShownLetter()));
                    Ui.Click("GiltSubmit");
                    continue;
                }
                ShippedBattery.Continue();
            }

            Assert.True(BatteryManager.LastRunCompleted);
            // Practice and assessment, three right answers each, and no remedial block between.
            List<JsonObject> entries = ShippedBattery.Entries();
            Assert.Equal(Enumerable.Repeat(true, 6), entries.Where(x => x["Event"].AsString == "Trial").Select(x => x["IsCorrect"].AsBoolean));
            Assert.Equal(2, entries.Count(x => x["Name"].AsString == "CoreGilt" && x["Data"].IsJsonObject));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
