/*
 * Drives the shipped CoreSpan battery frame by frame and rebuilds each trial's sequence from
 * changes in the stimulus text. When the keyboard opens for numbers, it types the sorted digits,
 * presses Return, then types the letters. Scripted cases give a partly wrong answer, a timeout and
 * wrong letters. The logged trials and per-stage summaries are then checked against the responses
 * recorded here, and the data directory is deleted at the end.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CoreSpan;
using LightJson;
using Start;
using TMPro;
using UnityEngine;
using Xunit;

namespace Program.Tests.CoreSpan
{
    /// <summary>
    /// The CoreSpan battery from data/StandardBatteries, run through BatteryManager on the start
    /// scene: the shown letters and numbers are read off the screen and answered by typing.
    /// </summary>
    [Collection("Unity frame loop")]
    public class CoreSpanTests
    {
        /// <summary>
        /// Keeps only digits when digits is true, otherwise only non-digits, in ascending order.
        /// For example, "7F3" gives "37" and "F"; each log's CorrectResponse must equal these two
        /// strings joined.
        /// </summary>
        private static string Sorted(string sequence, bool digits) =>
            new string(sequence.Where(x => char.IsDigit(x) == digits).OrderBy(x => x).ToArray());

        [Fact]
        public void CoreSpanBatteryTakesTypedAnswersIgnoresBackspacesPastTheLimitAndLogsEachTrial()
        {
            // Seed 7 fixes the drawn sequences, and the sequence and span assertions below depend
            // on them.
            StartScene scene = ShippedBattery.Start("CoreSpan", seed: 7);
            var keyboard = Engine.FindGameObject("SpanKeyboard", true).GetComponent<CoreSpanLetterNumberKeyboard>();
            TMP_Text stimText = Engine.FindGameObject("SpanStimDisplay", true).GetComponentInChildren<TMP_Text>(true);

            var responses = new List<string>();
            string shown = "", last = "";
            // The 20000-frame cap ends a stalled run, and the loop also stops once BatteryManager
            // reports the battery over.
            for (int frame = 0; frame < 20000 && BatteryManager.IsRunning; frame++)
            {
                Frames.Run();
                // Only changes are appended, so a stimulus is recorded once however many frames it
                // stays on screen.
                if (stimText.text != last)
                {
                    last = stimText.text;
                    shown += last;
                }
                if (keyboard.status == CoreSpanLetterNumberKeyboard.KeyboardStatus.OpenNumbers)
                {
                    // Here shown holds the whole trial, so "G5D2" gives numbers "25" and letters
                    // "DG".
                    string numbers = Sorted(shown, true), letters = Sorted(shown, false);
                    switch (responses.Count)
                    {
                        case 1:
                            // The stage allows one backspace: the second does nothing, so the
                            // numbers stay right. The letters are typed in the order shown.
                            Ui.Type(numbers + "9");
                            Ui.Key(KeyCode.Backspace);
                            Ui.Key(KeyCode.Backspace);
                            letters = "GD";
                            break;
                        // The fifth trial gets no typing: 31 seconds pass so it times out, and an
                        // empty response is recorded to match its logged one.
                        case 4:
                            Frames.RunSeconds(31);
                            responses.Add("");
                            shown = "";
                            continue;
                        // The sixth trial's letters are replaced by "A", so it is scored wrong.
                        case 5:
                            Ui.Type(numbers);
                            letters = "A";
                            break;
                        default:
                            Ui.Type(numbers);
                            break;
                    }
                    // Return closes number entry and the second Return submits the letters. The
                    // recorded answer is what the log's Response must equal.
                    Ui.Key(KeyCode.Return);
                    Ui.Type(letters);
                    Ui.Key(KeyCode.Return);
                    responses.Add(numbers + letters);
                    // Clearing shown starts the next trial's sequence empty.
                    shown = "";
                    continue;
                }
                // Outside the response phase, any active continue button is clicked to move past
                // instructions and stage ends.
                GameObject next = Engine.GameObjects.FirstOrDefault(g => g.name == "continueButton" && g.activeInHierarchy);
                if (next != null) Input.QueueClick(next);
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);

            List<JsonObject> trials = ShippedBattery.Entries().Where(x => x["Event"].AsString == "Trial").ToList();
            // Practice 7F3 and G5D2 (its letters wrong, so remedial P1C follows), then the
            // assessment's spans of 2, 3 and 4: right, timed out, wrong.
            Assert.Equal(new[] { "7F3", "G5D2", "P1C" }, trials.Take(3).Select(x => x["Sequence"].AsString));
            // Practice spans 3 and 4, remedial 3, then the assessment's 2, 3 and 4.
            Assert.Equal(new[] { 3, 4, 3, 2, 3, 4 }, trials.Select(x => x["Span"].AsInteger));
            Assert.Equal(responses, trials.Select(x => x["Response"].AsString));
            Assert.Equal("25GD", trials[1]["Response"].AsString);
            Assert.True(trials[1]["NumbersCorrect"].AsBoolean);
            Assert.False(trials[1]["LettersCorrect"].AsBoolean);
            Assert.Equal(new[] { true, false, true, true, false, false }, trials.Select(x => x["IsCorrect"].AsBoolean));
            Assert.Equal(new[] { false, false, false, false, true, false }, trials.Select(x => x["TimedOut"].AsBoolean));
            Assert.All(trials, x => Assert.Equal(Sorted(x["Sequence"].AsString, true) + Sorted(x["Sequence"].AsString, false), x["CorrectResponse"].AsString));

            List<JsonObject> summaries = ShippedBattery.Entries().Where(x => x["Name"].AsString == "CoreSpan" && x["Data"].IsJsonObject)
                .Select(x => x["Data"].AsJsonObject).ToList();
            // There is one summary per stage: practice 2 trials, remedial 1, assessment 3. The
            // assessment's timeout counts as NoResponse, and its only correct span is 2.
            Assert.Equal(new[] { 2, 1, 3 }, summaries.Select(x => x["TotalTrials"].AsInteger));
            Assert.Equal(1, summaries[2]["NoResponse"].AsInteger);
            Assert.Equal(2, summaries[2]["LongestCorrectSpan"].AsInteger);
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
