using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.EFMat
{
    /// <summary>
    /// The EFMatFluency battery from data/StandardBatteries, run through BatteryManager on the
    /// start scene with typed answers: practice (one right, one timed out), remedial, and the
    /// timed assessment (one wrong answer, then no more).
    /// </summary>
    [Collection("Unity frame loop")]
    public class EFMatFluencyTests
    {
        private const string Panel = "EFMatFluencyTaskModePanel/controllerViewElements/";

        /// <summary>Waits for the text on screen (at most the seconds given).</summary>
        private static void Await(string text, double seconds = 5) =>
            Assert.True(Frames.RunUntil(() => Ui.Texts().Contains(text), seconds), text + " not shown: " + string.Join(" | ", Ui.Texts()));

        private static void Next(string path)
        {
            Assert.True(Frames.RunUntil(() => Ui.Find(path) != null, 5), path + " not shown: " + string.Join(" | ", Ui.Texts()));
            Ui.Click(path);
        }

        private static void Answer(StartScene scene, string problem, string answer)
        {
            Await(problem);
            scene.Type(answer);
            scene.Key(KeyCode.Return);
            Frames.Run(2);
        }

        [Fact]
        public void FluencyBatteryScoresTypedAnswersAndEndsWithItsTimer()
        {
            StartScene scene = ShippedBattery.Build();
            scene.RunBattery("EFMatFluency");
            scene.Settle();

            foreach (string next in new[] { "continueButton", Panel + "introViewElements/continueButton",
                         Panel + "mockTrialTutorialViewElements/infoViewElements/continueButton",
                         Panel + "mockTrialViewElements/continueButton", Panel + "introViewElements/continueButton" })
            {
                Next(next);
            }

            // Practice: 4 x 3 answered right, 1 + 5 left to time out, which fails the practice.
            Answer(scene, "4 x 3", "12");
            Await("1 + 5");
            Await("Let’s try this again", 10);

            // Remedial, both right; then the assessment: one wrong answer, then the clock runs out.
            Next(Panel + "introViewElements/continueButton");
            Answer(scene, "4 x 3", "12");
            Answer(scene, "1 + 5", "6");
            Next(Panel + "introViewElements/continueButton");
            Assert.True(Frames.RunUntil(() => Ui.Find("answerField") != null, 5));
            scene.Type("1000");
            scene.Key(KeyCode.Return);
            Await("Finished", 60);
            Next("continueButton");
            Frames.RunUntil(() => !BatteryManager.IsRunning);

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);
            Assert.Empty(Engine.Exceptions);

            List<JsonObject> trials = ShippedBattery.Trials("EFMatFluency");
            Assert.Equal(new[] { "4 x 3", "1 + 5", "4 x 3", "1 + 5" }, trials.Take(4).Select(x => x["Item"].AsString));
            Assert.Equal(new[] { true, false, true, true }, trials.Take(4).Select(x => x["IsCorrect"].AsBoolean));
            Assert.True(trials[1]["TimedOut"].AsBoolean);
            Assert.True(trials[1]["Answer"].IsNull);
            Assert.Equal("12", trials[0]["Answer"].AsString);
            Assert.True(trials[0]["ReactionTime"].AsNumber > 0);

            // The assessment's 30 seconds hold the wrong answer and three 8-second timeouts; the
            // trial the clock cut is not logged.
            List<JsonObject> assessment = trials.Skip(4).ToList();
            Assert.Equal("1000", assessment[0]["Answer"].AsString);
            Assert.False(assessment[0]["IsCorrect"].AsBoolean);
            Assert.Equal(4, assessment.Count);
            Assert.All(assessment.Skip(1), x => Assert.True(x["TimedOut"].AsBoolean));

            List<JsonObject> summaries = ShippedBattery.Entries("Battery").Where(x => x["Name"].AsString == "Fluency")
                .Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(new[] { 1, 2, 0 }, summaries.Select(x => x["TotalCorrect"].AsInteger));
            Assert.Equal(new[] { 2, 2, 4 }, summaries.Select(x => x["TotalTrials"].AsInteger));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
