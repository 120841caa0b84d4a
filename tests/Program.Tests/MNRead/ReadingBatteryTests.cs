/*
 * Runs the shipped MNRead and NewMNRead batteries by polling their screens, then checks the trial
 * rows and summaries they log. Each loop settles the scene and looks for the sentence's response
 * button; when it is absent, ShippedBattery.Continue moves on past whatever other screen is up.
 * The loops stop when the battery ends or after 100 steps, whichever comes first. The last test
 * drives a NotificationCenter directly to show how a post with a listener holds back its callback
 * until a later event.
 */
using System.Collections.Generic;
using System.Linq;
using CYVETIA.Core;
using LightJson;
using UnityEngine;
using Xunit;

namespace Program.Tests.MNRead
{
    /// <summary>
    /// The shipped MNRead and NewMNRead batteries from the start scene, and the notification
    /// center a reading task waits on for its feedback.
    /// </summary>
    [Collection("Unity frame loop")]
    public class ReadingBatteryTests
    {
        [Fact]
        public void MNReadLogsEachSentencesReadingTimeAndASentenceLeftAloneAsTimedOut()
        {
            var scene = ShippedBattery.Start("MNRead");

            // The first sentence is read, the second left past the stage's 10 s timeout, the
            // third passed to a smaller one (B) and then read.
            int sentences = 0;
            for (int step = 0; step < 100 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                GameObject read = Ui.Find("responseAButton");
                if (read == null) { ShippedBattery.Continue(); continue; }
                // The second sentence gets no click at all; 11 s is run so that it passes the 10 s
                // timeout.
                if (++sentences == 2) { Engine.RunFor(11); continue; }
                // B is clicked at once, and the read click is queued to come after it, so the
                // third trial is read at the smaller size.
                if (sentences == 3) Ui.Click(Ui.Find("responseBButton"));
                Input.QueueClick(read);
            }

            Assert.True(BatteryManager.LastRunCompleted);
            List<JsonObject> trials = ShippedBattery.Trials("MNReadTrial");
            Assert.Equal(new[] { 0, 1, 2 }, trials.Select(x => x["TrialNumber"].AsInteger));
            Assert.Equal(new[] { false, true, false }, trials.Select(x => x["TimedOut"].AsBoolean));
            // A timed-out trial logs -1 as its response time.
            Assert.Equal(-1, trials[1]["ResponseTime"].AsNumber);
            Assert.All(new[] { trials[0], trials[2] }, x => Assert.InRange(x["ResponseTime"].AsNumber, 1, 10000));
            JsonObject summary = ShippedBattery.Summary("MNReadSummary");
            Assert.Equal(3, summary["TotalTrials"].AsInteger);
            Assert.Equal(1, summary["NoResponse"].AsInteger);
        }

        [Fact]
        public void MNReadBeginsEachTrialInTheFullSizeAfterASmallerSentence()
        {
            var scene = ShippedBattery.Start("MNRead");

            // Each trial's sentence is passed to a smaller one (B), which is then read.
            var sizes = new List<float>();
            for (int step = 0; step < 100 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                GameObject read = Ui.Find("responseAButton");
                if (read == null) { ShippedBattery.Continue(); continue; }
                // The size is read before B is clicked, so it is the size at which the trial
                // opened.
                sizes.Add(Ui.Find("stimText").GetComponent<TMPro.TMP_Text>().fontSize);
                Ui.Click(Ui.Find("responseBButton"));
                Input.QueueClick(read);
            }

            Assert.True(BatteryManager.LastRunCompleted);
            Assert.Equal(3, sizes.Count);
            // Every trial opened at the first trial's size, so the smaller size chosen in one
            // trial does not carry over to the next.
            Assert.All(sizes, x => Assert.Equal(sizes[0], x));
        }

        [Fact]
        public void NewMNReadShrinksEachSentenceUntilTheStopEndsTheStage()
        {
            var scene = ShippedBattery.Start("NewMNRead");
            const string panel = "MenuManager/NewMNReadTaskModePanel/controllerViewElements/<TaskViewElements>k__BackingField/";

            // Four sentences are read (the file has three, so the first comes again); at the
            // fifth the examiner stops the chart.
            var sizes = new List<float>();
            for (int step = 0; step < 100 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                GameObject done = Ui.Find(panel + "<ResponseViewElements>k__BackingField/button");
                if (done == null) { ShippedBattery.Continue(); continue; }
                sizes.Add(Ui.Find(panel + "<StimulusViewElements>k__BackingField/StimulusText").GetComponent<TMPro.TMP_Text>().fontSize);
                // The first four sentences are finished with the done button; on the fifth, quit
                // and confirm end the stage instead.
                if (sizes.Count < 5) { Input.QueueClick(done); continue; }
                Ui.Click("MenuManager/NewMNReadTaskModePanel/quitPanelViewElements/btnQuit");
                Ui.Click("confirmButton");
            }

            Assert.True(BatteryManager.LastRunCompleted);
            // Each sentence is 0.9 times the size of the one before: 150, 150 × 0.9 = 135, 135 ×
            // 0.9 = 121.5.
            Assert.Equal(new[] { 150f, 135f, 121.5f }, sizes.Take(3));
            List<JsonObject> entries = ShippedBattery.Entries("NewMNReadTrial");
            List<JsonObject> trials = ShippedBattery.Trials("NewMNReadTrial");
            // The fourth trial repeats the first, while the first three are all different.
            Assert.Equal(trials[0]["Trial"].AsString, trials[3]["Trial"].AsString);
            Assert.Equal(3, trials.Take(3).Select(x => x["Trial"].AsString).Distinct().Count());
            Assert.All(trials.Take(4), x => Assert.InRange(x["ResponseTime"].AsNumber, 0.5, 10));
            // Quit plus confirm logs a single Abort entry whose reason is "Stopped".
            Assert.Equal("Stopped", entries.Single(x => x["Event"].AsString == "Abort")["Reason"].AsString);
            // The summary's total is compared with the trial rows, not with the entries, which
            // also hold the Abort event.
            Assert.Equal(trials.Count, ShippedBattery.Summary("NewMNReadSummary")["TotalTrials"].AsInteger);
        }

        [Fact]
        public void APostThatIsListenedToIsAnsweredWhenTheListenerAnswers()
        {
            var center = new NotificationCenter();
            var calls = new List<string>();
            // With no listener on the name, the callback runs at once with the posted value.
            center.PostNotification("stageDoneShowFeedback", "alone", x => calls.Add("unheard " + x));
            Assert.Equal(new[] { "unheard alone" }, calls);

            center.AddListener("stageDoneShowFeedback", x => calls.Add("feedback for " + x));
            center.AddOneTimeListener("feedbackDone", x => calls.Add("closed"));
            // Once there is a listener, it gets the posted value and the callback is held back.
            center.PostNotification("stageDoneShowFeedback", "output", x => calls.Add("callback"));
            Assert.Equal(new[] { "unheard alone", "feedback for output" }, calls);

            center.PostNotification("feedbackDone", null, null);
            // The first feedbackDone runs the one-time listener and then the held callback, in
            // that order; the second post adds nothing, since neither is still waiting.
            center.PostNotification("feedbackDone", null, null);
            Assert.Equal(new[] { "unheard alone", "feedback for output", "closed", "callback" }, calls);
        }
    }
}
