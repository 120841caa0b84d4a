/*
 * Runs the shipped Buc battery one 0.05-step frame at a time and drives its three trials by
 * clicking word buttons: the target on the first, a foil on the second, nothing on the third. It
 * then checks each trial's logged entry and the voice summary. Targets are the four fixed words,
 * so their text alone tells a target from a foil.
 */
using System.Collections.Generic;
using System.Linq;
using LightJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.VoiceTask
{
    /// <summary>
    /// The Buc battery from data/StandardBatteries (a BUC stage on the shipped BUC module in
    /// data/Modules/BUC), run through BatteryManager on a new data folder.
    /// </summary>
    [Collection("Unity frame loop")]
    public class BucBatteryTests
    {
        [Fact]
        public void SpokenWordsAnsweredRightWrongAndNotAtAllAreLoggedAsBucTrials()
        {
            ShippedBattery.Start("Buc");
            var targets = new[] { "shoes", "horse", "apple", "chair" };

            // The first word is answered with its target, the second with a foil, the third not at all.
            int trial = 0;
            for (int step = 0; step < 2000 && BatteryManager.IsRunning; step++)
            {
                Engine.RunFor(0.05);
                List<Button> words = Engine.GameObjects.Where(x => x.name == "WordButton(Clone)" && x.activeInHierarchy)
                    .Select(x => x.GetComponent<Button>()).Where(x => x.interactable).ToList();
                // A trial counts as shown when exactly four interactable buttons are up; trial
                // then names the next trial to handle.
                if (words.Count == 4 && trial < 3)
                {
                    // Picks a button whose text is a target only when trial is 0, so trial 0 gets
                    // the target and trial 1 gets the first foil.
                    Button answer = words.FirstOrDefault(x => targets.Contains(x.GetComponentInChildren<Text>().text) == (trial == 0));
                    if (trial < 2) Input.QueueClick(answer.gameObject);
                    trial++;
                    // The pause lets an answered trial's buttons leave the interactable state, so
                    // the same four are not taken for the next trial.
                    Engine.RunFor(0.2);
                }
                ShippedBattery.Continue();
            }

            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            List<JsonObject> trials = ShippedBattery.Entries("BUC Trial").Where(e => e.ContainsKey("Trial")).ToList();
            Assert.Equal(new[] { true, false, false }, trials.Select(e => e["IsCorrect"].AsBoolean));
            Assert.Equal(new[] { false, false, true }, trials.Select(e => e["TimedOut"].AsBoolean));
            // Each trial's SentenceId equals its target, which lets trial 0's response be checked
            // against SentenceId.
            Assert.All(trials, e => Assert.Equal(e["SentenceId"].AsString, e["LexicalContent"]["Target"].AsString));
            Assert.Equal(trials[0]["SentenceId"].AsString, trials[0]["ResponseWord"].AsString);
            Assert.DoesNotContain(trials[1]["ResponseWord"].AsString, targets);
            Assert.Equal("", trials[2]["ResponseWord"].AsString);
            JsonObject summary = ShippedBattery.Summary("Voice Summary");
            Assert.Equal(3, summary["TotalTrials"].AsInteger);
            Assert.Equal(1, summary["TotalCorrect"].AsInteger);
            Assert.Equal(1, summary["TotalTimeouts"].AsInteger);
        }
    }
}
