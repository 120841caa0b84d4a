/*
 * Plays the shipped KnowledgeBuilder battery through its panel and checks what it logs, then steps
 * the difficulty algorithm on its own. The UI test finds each shown prompt in the question file,
 * so it knows the right choice and can answer right or wrong on purpose. After every click it
 * settles the scene before reading text, so the next view is in place. The questions asked and the
 * choices made are kept in order, and the trial rows and the summary are compared with them
 * afterwards.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using KnowledgeBuilder;
using LightJson;
using LightJson.Serialization;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.KnowledgeBuilderQuiz
{
    /// <summary>
    /// The shipped KnowledgeBuilder battery (two rounds of two questions) from the start scene,
    /// its questions fetched from the stand-in server, and the difficulty rules it rests on.
    /// </summary>
    [Collection("Unity frame loop")]
    public class KnowledgeBuilderTests
    {
        private const string Panel = "MenuManager/KBTaskModePanel/controllerViewElements/";

        /// <summary>
        /// Reads the TMP_Text at a path relative to Panel, so callers pass only the part below
        /// controllerViewElements.
        /// </summary>
        private static string Text(string path) => Ui.Find(Panel + path).GetComponent<TMPro.TMP_Text>().text;

        [Fact]
        public void AnAllRightRoundLeadsToLevelTwoAndEachAnswerIsLogged()
        {
            StartScene scene = ShippedBattery.Build();
            Task<bool> run = scene.RunBattery("KnowledgeBuilder");
            scene.Settle();
            // The question file gives each prompt its correct key, level, topic and facts, which
            // the assertions below check against.
            JsonArray questions = JsonReader.Parse(File.ReadAllText(Path.Combine(StartScene.FindServerDirectory(), "Files", "KnowledgeBuilder", "kbquestions.json"))).AsJsonArray;

            Ui.Click("continueButton");
            // Round 1 is answered right; in round 2 the first answer is wrong, the second right.
            bool[] right = { true, true, false, true };
            var asked = new List<JsonObject>();
            var chosen = new List<string>();
            foreach (bool answerRight in right)
            {
                scene.Settle();
                // Single requires each shown prompt to match exactly one question in the file; no
                // match or a duplicate throws and fails the test.
                JsonObject question = questions.Select(x => x.AsJsonObject).Single(x => x["question"].AsString == Text("promptElements/promptText"));
                asked.Add(question);
                // "correct" names the key of the right choice's text; upper-cased, it is both the
                // button suffix and the label prefix, so "b" means button choiceB labelled "B. "
                // plus the value under "b".
                string correct = question["correct"].AsString.ToUpperInvariant();
                Assert.Equal($"{correct}. {question[question["correct"].AsString].AsString}", Text($"choicesElements/choice{correct}/label"));
                // A wrong answer is A, or B when A is the right one.
                chosen.Add(answerRight ? correct : correct == "A" ? "B" : "A");
                Assert.True(Ui.Click("choice" + chosen.Last()));
                scene.Settle();
                // StartsWith is used because the feedback text may go on past these words.
                Assert.StartsWith(answerRight ? "Right!" : "Wrong. The answer is " + correct, Text("trialFeedbackViewElements/feedbackText"));
                Assert.Equal(question["facts"].AsString, Text("trialFeedbackViewElements/infoText"));
                Ui.Click("nextButton");
            }

            scene.Settle();
            Assert.Equal("You are finished with the study.", Text("doneTaskViewElements/doneText"));
            Ui.Click("quitButton");
            scene.Settle();
            // The battery task must have finished and returned true; if it has not, the frame
            // exceptions are shown as the failure message.
            Assert.True(run.IsCompleted && run.Result, string.Join("\n", Frames.Exceptions));

            // Round 1 was all right, so round 2 is asked at level 2.
            Assert.Equal(new[] { "1", "1", "2", "2" }, asked.Select(x => x["level"].AsString));
            List<JsonObject> trials = ShippedBattery.Entries("KnowledgeBuilderTrial");
            Assert.Equal(asked.Select(x => x["question"].AsString), trials.Select(x => x["Question"].AsString));
            Assert.Equal(new[] { 1, 1, 2, 2 }, trials.Select(x => x["Round"].AsInteger));
            Assert.Equal(new[] { 1, 1, 2, 2 }, trials.Select(x => x["Level"].AsInteger));
            Assert.Equal(right, trials.Select(x => x["Correct"].AsBoolean));
            Assert.Equal(asked.Select(x => x["topic"].AsString), trials.Select(x => x["Topic"].AsString));
            Assert.Equal(chosen, trials.Select(x => x["Choice"].AsString));
            JsonObject summary = ShippedBattery.Summary("KnowledgeBuilderSummary");
            Assert.Equal(2, summary["Rounds"].AsInteger);
            Assert.Equal(2, summary["FinalLevel"].AsInteger);
            // Three of the four answers were right: 3 / 4 = 75.
            Assert.Equal(75, summary["PercentCorrect"].AsNumber);
        }

        /// <summary>
        /// A round at or above the pass threshold raises the level, one below the fail threshold
        /// lowers it but never below 1, and the last round's score changes nothing.
        /// </summary>
        [Fact]
        public void RoundsMoveTheLevelByTheThresholdsButNotBelowOne()
        {
            var algorithm = new KBDifficultyAlgorithm();
            algorithm.Initialize(new KBDifficultyAlgorithmConfig(2, 4, 0.8, 0.5));
            var levels = new List<int>();
            // Rounds: none right (level 1 stays), both right (up), none right (down), both right (last).
            foreach (bool right in new[] { false, false, true, true, false, false, true, true })
            {
                // The level is read before each answer, so the list holds the level at which each
                // question was asked.
                levels.Add(((KBDifficultyAlgorithmValue)algorithm.GetValue()).DifficultyIndex);
                Assert.False(algorithm.IsDone());
                algorithm.SetResult(new KBDifficultyAlgorithmResult { isCorrect = right });
            }

            // Round 1 stays at 1 (none right, already at the floor), round 2 is asked at 1 and
            // raises it, round 3 is asked at 2 and lowers it, round 4 is asked at 1.
            Assert.Equal(new[] { 1, 1, 1, 1, 2, 2, 1, 1 }, levels);
            Assert.True(algorithm.IsDone());
            // Round 4 was all right, yet the level stays 1 because it was the last round.
            Assert.Equal(1, ((KBDifficultyAlgorithmValue)algorithm.GetValue()).DifficultyIndex);
        }
    }
}
