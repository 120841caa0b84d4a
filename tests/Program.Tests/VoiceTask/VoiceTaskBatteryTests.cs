/*
 * Runs the shipped Bkb battery from its start scene and plays the trials frame by frame: the
 * target is clicked on trial 1, a foil on trial 2, and trial 3 is left to time out. Feedback marks
 * are tracked along the way, then the logged trial entries and the voice summary are checked. Two
 * more tests edit the module's trialBlocks.json before the start: one writes a block with only
 * audioIds, the other deletes the file. Every test builds its own data folder and deletes it at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using LightJson.Serialization;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.VoiceTask
{
    /// <summary>
    /// The Bkb battery from data/StandardBatteries (a BKB stage on the shipped BKB module), run
    /// through BatteryManager on the start scene of a new data folder.
    /// </summary>
    [Collection("Unity frame loop")]
    public class VoiceTaskBatteryTests
    {
        /// <summary>
        /// Buttons of the trial now on screen; an empty list means no trial is showing.
        /// </summary>
        private static List<Button> WordButtons() =>
            Engine.GameObjects.Where(x => x.name == "WordButton(Clone)" && x.activeInHierarchy)
                .Select(x => x.GetComponent<Button>()).Where(x => x.interactable).ToList();

        /// <summary>
        /// For example, ModuleFile(data, "trialBlocks.json") gives
        /// data/Modules/BKB/BKB/trialBlocks.json.
        /// </summary>
        private static string ModuleFile(string data, string name) => Path.Combine(data, "Modules", "BKB", "BKB", name);

        [Fact]
        public void RightWrongAndTimedOutWordsAreLoggedAndSummed()
        {
            string data = ShippedBattery.Start("Bkb").DataDirectory;
            // Collects the target of every trial in every collection of the module's dataset, so
            // any word on screen can be sorted into target or foil by its text.
            var targets = new HashSet<string>(JsonReader.Parse(File.ReadAllText(ModuleFile(data, "trialDataset.json")))["trials"].AsJsonArray
                .SelectMany(x => x["trialCollection"].AsJsonArray).Select(x => x["target"].AsString));

            // Trial 1 is answered with its target word, trial 2 with a foil, trial 3 is left to time out.
            var marks = new List<string>();
            int trial = 0;
            // Remembers whether buttons were up on the last step, so a trial is handled only on
            // the step its buttons first appear, not again on each step they stay visible.
            bool wasShown = false;
            for (int step = 0; step < 3000 && BatteryManager.IsRunning; step++)
            {
                Engine.RunFor(0.05);
                List<Button> words = WordButtons();
                bool shown = words.Count > 0;
                if (shown && !wasShown && trial < 3)
                {
                    Assert.Equal(4, words.Count);
                    // Single also asserts that exactly one of the four words is a target.
                    Button answer = trial == 0 ? words.Single(x => targets.Contains(x.GetComponentInChildren<Text>().text))
                        : trial == 1 ? words.First(x => !targets.Contains(x.GetComponentInChildren<Text>().text)) : null;
                    if (answer != null) Input.QueueClick(answer.gameObject);
                    // Counts the unanswered third trial too, so trial always numbers the trial
                    // last shown.
                    trial++;
                }
                wasShown = shown;
                foreach (string mark in new[] { "correctCheck", "incorrectCheck" })
                {
                    // A mark is tagged with its trial number and added once, however many steps it
                    // stays on screen; the timed-out trial therefore shows up as incorrectCheck3.
                    if (Ui.Find(mark) != null && marks.LastOrDefault() != mark + trial) marks.Add(mark + trial);
                }
                GameObject next = Ui.Find("continueButton");
                if (next != null) Input.QueueClick(next);
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.Equal(new[] { "correctCheck1", "incorrectCheck2", "incorrectCheck3" }, marks);

            List<JsonObject> records = ShippedBattery.Entries("BKB Trial");
            Assert.Equal("Start", records.First()["Event"].AsString);
            Assert.Equal("End", records.Last()["Event"].AsString);
            // The Start and End event records carry no Trial key, so this keeps only the per-trial
            // records.
            List<JsonObject> trials = records.Where(e => e.ContainsKey("Trial")).ToList();
            Assert.Equal(new[] { true, false, false }, trials.Select(e => e["IsCorrect"].AsBoolean));
            Assert.Equal(new[] { false, false, true }, trials.Select(e => e["TimedOut"].AsBoolean));
            foreach (JsonObject e in trials)
            {
                string[] options = e["OptionsShown"].AsJsonArray.Select(x => x.AsString).ToArray();
                Assert.Equal(e["LexicalContent"]["Target"].AsString, options[e["CorrectOptionIndex"].AsInteger]);
                // A ResponseIndex below zero means no answer was given and must pair with an empty
                // ResponseWord; otherwise it indexes OptionsShown.
                Assert.Equal(e["ResponseIndex"].AsInteger < 0 ? "" : options[e["ResponseIndex"].AsInteger], e["ResponseWord"].AsString);
                Assert.Equal(3, e["LexicalContent"]["Foils"].AsJsonArray.Count);
            }
            Assert.Equal(trials[0]["LexicalContent"]["Target"].AsString, trials[0]["ResponseWord"].AsString);
            Assert.DoesNotContain(trials[1]["ResponseWord"].AsString, targets);
            Assert.True(trials[0]["ReactionTimeMS"].AsNumber > 0);
            Assert.Equal(-1, trials[2]["ReactionTimeMS"].AsNumber);
            Assert.Equal(-1, trials[2]["ResponseIndex"].AsInteger);

            JsonObject summary = ShippedBattery.Summary("Voice Summary");
            Assert.Equal(3, summary["TotalTrials"].AsInteger);
            Assert.Equal(1, summary["TotalCorrect"].AsInteger);
            // Two incorrect answers: the foil on trial 2 plus the timeout on trial 3.
            Assert.Equal(2, summary["TotalIncorrect"].AsInteger);
            Assert.Equal(1, summary["TotalTimeouts"].AsInteger);
            Directory.Delete(data, true);
        }

        [Fact]
        public void ATrialBlockWithoutItsTrialSetShowsJsonErrorAndItsOkEndsTheStage()
        {
            // A GUID in "N" format gives each run a folder of its own under the temp path.
            string data = Path.Combine(Path.GetTempPath(), "bkb-" + Guid.NewGuid().ToString("N"));
            Engine.Reset();
            StartScene.Build(data);
            // Replaces the block list with a single block that has audioIds and nothing else.
            File.WriteAllText(ModuleFile(data, "trialBlocks.json"), "{ \"trialBlock\": [ { \"audioIds\": [\"0101\"] } ] }");
            ShippedBattery.Start("Bkb", data: data);

            Input.QueueClick(Ui.Find("continueButton"));
            // Fails unless the error dialog's confirm button appears within the RunUntil limit of
            // 30.
            Assert.True(Engine.RunUntil(() => Ui.Find("confirmButton") != null, 30));
            GameObject header = Ui.Find("headerText");
            Assert.Equal("Json error", header.GetComponent<Text>().text);
            Assert.NotNull(Ui.Find("VoiceTaskModePanel"));
            Input.QueueClick(Ui.Find("confirmButton"));
            Engine.RunFor(0.5);

            Assert.False(BatteryManager.IsRunning);
            // Confirming the error stops the battery without marking the run as completed.
            Assert.False(BatteryManager.LastRunCompleted);
            Assert.Null(Ui.Find("VoiceTaskModePanel"));
            Directory.Delete(data, true);
        }

        [Fact]
        public void AStageWithoutTrialBlocksEndsWithAnEmptySummary()
        {
            string data = Path.Combine(Path.GetTempPath(), "bkb-" + Guid.NewGuid().ToString("N"));
            Engine.Reset();
            StartScene.Build(data);
            // With no block file at all, the stage still ends normally and writes a summary of
            // zero trials.
            File.Delete(ModuleFile(data, "trialBlocks.json"));
            ShippedBattery.Start("Bkb", data: data);

            // Clicks through every continue prompt, stopping when the battery ends or after at
            // most 200 steps.
            for (int step = 0; step < 200 && BatteryManager.IsRunning; step++)
            {
                if (Ui.Find("continueButton") is GameObject next) Input.QueueClick(next);
                Engine.RunFor(0.05);
            }

            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.DoesNotContain(ShippedBattery.Entries("BKB Trial"), e => e.ContainsKey("Trial"));
            JsonObject summary = ShippedBattery.Summary("Voice Summary");
            Assert.Equal(0, summary["TotalTrials"].AsInteger);
            Directory.Delete(data, true);
        }
    }
}
