using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.Direction
{
    /// <summary>
    /// The DirectionTask battery from data/StandardBatteries (a local assessment whose task is the
    /// direction task, Up/Down fixed on Up), run through BatteryManager on the start scene.
    /// </summary>
    [Collection("Unity frame loop")]
    public class DirectionTaskBatteryTests
    {
        [Fact]
        public void RightWrongAndTimedOutTrialsAreLoggedAndSummed()
        {
            StartScene scene = ShippedBattery.Start("DirectionTask");

            // Trial 1 is answered up (right), trial 2 down (wrong), trial 3 is left to time out;
            // left, hidden in Up/Down, is never on screen.
            string[] answers = { "upResponse", "downResponse", null };
            int trial = 0;
            bool wasShown = false;
            for (int step = 0; step < 3000 && BatteryManager.IsRunning; step++)
            {
                Engine.RunFor(0.05);
                Assert.Null(Ui.Active("leftResponse"));
                // The response container opens when the trial's wait between trials is over.
                bool shown = Ui.Active("DirectionResponse") != null && Ui.Active("upResponse") != null && Ui.Active("downResponse") != null;
                if (shown && !wasShown && trial < answers.Length)
                {
                    if (answers[trial] != null) Input.QueueClick(Ui.Active(answers[trial]));
                    trial++;
                }
                wasShown = shown;
                GameObject next = Ui.Active("continueButton");
                if (next != null && !shown) Input.QueueClick(next);
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));

            List<JsonObject> records = ShippedBattery.Entries("DirectionUpDownTrial");
            Assert.Equal("Start", records.First()["Event"].AsString);
            Assert.Equal("End", records.Last()["Event"].AsString);
            List<JsonObject> trials = records.Where(e => e.ContainsKey("Trial")).ToList();
            Assert.Equal(new[] { "Up", "Down", "None" }, trials.Select(e => e["ResponseDirection"].AsString));
            Assert.Equal(new[] { true, false, false }, trials.Select(e => e["IsCorrect"].AsBoolean));
            Assert.Equal(new[] { false, false, true }, trials.Select(e => e["TimedOut"].AsBoolean));
            Assert.All(trials, e => Assert.Equal("Up", e["StimDirection"].AsString));
            Assert.Equal(-1, trials[2]["ReactionTimeMS"].AsNumber);

            JsonObject summary = ShippedBattery.Summary("DirectionUpDownSummary");
            Assert.Equal(3, summary["TotalTrials"].AsInteger);
            Assert.Equal(1, summary["TotalCorrect"].AsInteger);
            Assert.Equal(2, summary["TotalIncorrect"].AsInteger);
            Assert.Equal(1, summary["TotalTimeouts"].AsInteger);

            // A task quit on the panel ends its battery; the battery run again on that panel, its
            // trials left to time out, ends completed.
            for (int run = 0; run < 2; run++)
            {
                scene.RunBattery("DirectionTask");
                for (int step = 0; step < 3000 && BatteryManager.IsRunning; step++)
                {
                    Engine.RunFor(0.05);
                    GameObject next = Ui.Find("ModalDialog/confirmButton") ?? (run == 0 ? Ui.Active("btnQuit") : null) ?? Ui.Active("continueButton");
                    if (next != null) Input.QueueClick(next);
                }
                Assert.False(BatteryManager.IsRunning);
                Assert.Equal(run == 1, BatteryManager.LastRunCompleted);
            }
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
