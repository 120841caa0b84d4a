using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.IndexSelector;
using LightJson;
using SimpleStimulusResponse;
using SimpleStimulusResponse.PART.TerminationControl;
using SimpleStimulusResponse.Task.DataSource.Dataset;
using SimpleStimulusResponse.Task.DataSource.JsonInterpretation;
using SimpleStimulusResponse.Task.ItemConfigurator;
using SimpleStimulusResponse.Task.Logging;
using SimpleStimulusResponse.Task.Logging.Events;
using SimpleStimulusResponse.Task.Response;
using SimpleStimulusResponse.Task.Stimulus;
using SimpleStimulusResponse.Task.Stimulus.Item;
using SimpleStimulusResponse.Task.Task;
using SimpleStimulusResponse.Task.Timing;
using SimpleStimulusResponse.Task.Trial;
using TaskPattern;
using TMPro;
using UnityEngine;
using Xunit;

namespace Program.Tests.TaskPattern
{
    /// <summary>
    /// Practice, remedial and assessment blocks of simple stimulus-response tasks, each one trial
    /// answered by key (Y right, N wrong), run by GeneralTaskRunner: the remedial block runs only
    /// after a failed practice, and a trial left unanswered times out with nothing selected.
    /// </summary>
    [Collection("Unity frame loop")]
    public class GeneralTaskRunnerTests
    {
        private const string TrialsJson = @"{ ""trials"": [ {
            ""presentation"": { ""type"": [""word""], ""id"": ""Press Y"" },
            ""response"": { ""type"": ""keyboard_input"", ""keyChoices"": [
                { ""key"": ""Y"", ""id"": ""yes"", ""correct"": true },
                { ""key"": ""N"", ""id"": ""no"", ""correct"": false } ] } } ] }";

        private static SimpleStimulusResponseTaskViewElements BuildTask(SimpleStimulusResponseTask task, string name, bool practice, float timeoutSeconds = 0)
        {
            var elements = new GameObject(name).AddComponent<SimpleStimulusResponseTaskViewElements>();
            var stimItem = new GameObject(name + "Stim").AddComponent<SimpleStimulusResponseStimulusItemViewElements>();
            stimItem.label = stimItem.gameObject.AddComponent<TextMeshProUGUI>();
            elements.stimulusViewElements.stimItems.Add(stimItem);
            for (int i = 0; i < 2; i++)
            {
                elements.responseViewElements.responseItems.Add(
                    new GameObject(name + "Choice" + i).AddComponent<SimpleStimulusResponseTaskResponseItemViewElements>());
            }

            var dataset = new SimpleStimulusResponseTaskPracticeDataset(new SimpleStimulusResponseDatasetConfig
            {
                TerminationControl = new SimpleStimulusResponseTrialCountTerminationControl(),
                AdaptiveDifficultyAlgorithm = new FixedDifficultyAlgorithm { FixedDifficulty = 1 },
                ProgressionAlgorithm = new InOrderIndexSelector(),
                DatasetItems = new SimpleStimulusResponseTrialJsonInterpreter().InterpretJson(JsonValue.Parse(TrialsJson).AsJsonObject)
            });
            var config = new SimpleStimulusResponseTaskConfig
            {
                TimingConfig = new SimpleStimulusResponseTaskTimingConfig
                {
                    practiceFeedbackTime = 0.2f,
                    canTrialTimeout = timeoutSeconds > 0,
                    trialTimeoutTime = timeoutSeconds
                },
                dataset = dataset,
                TrialEventLogger = new SimpleStimulusResponseEventLogger(),
                LoggingConfig = new SimpleStimulusResponseTaskLoggingConfig(),
                IsPractice = practice,
                // A practice that allows no wrong answer fails on the first one.
                IsRemedial = practice,
                MaxIncorrect = 0,
                LogFileName = name
            };
            task.StageName = name;

            var stimulusView = new SimpleStimulusResponseTaskStimulusView { _feedbackElements = elements.feedbackViewElements };
            var builder = new GeneralTaskBuilder();
            builder.SetTask(task);
            builder.SetTaskConfig(config);
            builder.SetTaskView(new SimpleStimulusResponseTaskView());
            builder.SetTaskViewElements(elements);
            builder.SetAlgorithm(new InfiniteSequenceAlgorithm());
            builder.SetItemConfigurator(new SimpleStimulusResponseTaskItemConfigurator());
            builder.SetItemConfiguratorConfig(new SimpleStimulusResponseTaskItemConfiguratorConfig { dataset = dataset });
            builder.SetTrial(new SimpleStimulusResponseTaskTrial());
            builder.SetTrialSequenceController(new SimpleStimulusResponseTrialSequenceController());
            builder.SetStimulusView(stimulusView);
            builder.SetStimulusViewElements(elements.stimulusViewElements);
            builder.SetResponseView(new SimpleStimulusResponseTaskResponseView());
            builder.SetResponseViewElements(elements.responseViewElements);
            builder.SetTrialLogger(new SimpleStimulusResponseTaskTrialLogger());
            builder.SetSummaryLogger(new SimpleStimulusResponseTaskSummaryLogger());
            builder.SetAccumulator(new SimpleStimulusResponseTaskAccumulator());
            builder.Build(null);
            return elements;
        }

        /// <summary>
        /// Runs the action inside the next frame, as a click would start it, so that the trials'
        /// awaits resume on the frame loop.
        /// </summary>
        private static IEnumerator InNextFrame(System.Action action)
        {
            yield return null;
            action();
        }

        private static void Answer(KeyCode key)
        {
            Frames.Run(3);
            Ui.Key(key);
            Frames.RunSeconds(0.5);
        }

        [Theory]
        [InlineData(KeyCode.Y, new[] { "Practice", "Assessment" })]
        [InlineData(KeyCode.N, new[] { "Practice", "Remedial", "Assessment" })]
        public void RemedialRunsOnlyAfterAFailedPractice(KeyCode practiceAnswer, string[] blocksRun)
        {
            Frames.Reset();
            LogManager.FinishBatteryLog();
            var practice = new SimpleStimulusResponsePracticeTask();
            var remedial = new SimpleStimulusResponseRemedialTask();
            var assessment = new SimpleStimulusResponseTask();
            var host = BuildTask(practice, "Practice", true);
            var splash = BuildTask(remedial, "Remedial", true).remedialSplashViewElements;
            BuildTask(assessment, "Assessment", false);
            bool done = false;
            var runner = new GeneralTaskRunner { Tasks = new List<ITask> { practice, remedial, assessment } };

            host.StartCoroutine(InNextFrame(() => runner.Run(() => done = true)));
            Answer(practiceAnswer);
            if (practiceAnswer == KeyCode.N)
            {
                // The remedial block waits on its ready splash before its first trial.
                Assert.Same(remedial, runner.CurrentTask);
                Assert.True(splash.container.gameObject.activeSelf);
                Assert.True(Ui.Click(splash.readyButton.gameObject));
                Answer(KeyCode.Y);
            }
            Assert.Same(assessment, runner.CurrentTask);
            Answer(KeyCode.Y);

            Assert.True(done);
            Assert.Empty(Frames.Exceptions);
            var summaries = JsonValue.Parse(File.ReadAllText(LogManager.GetBatteryLog().FilePath))["Data"].AsJsonArray;
            Assert.Equal(blocksRun, summaries.Select(s => (string)s["Name"]).ToArray());
            Assert.Equal(practiceAnswer == KeyCode.Y ? 1 : 0, (int)summaries[0]["Data"]["NumCorrect"]);
        }

        [Fact]
        public void AnUnansweredTrialTimesOutWithNothingSelected()
        {
            Frames.Reset();
            LogManager.FinishBatteryLog();
            var assessment = new SimpleStimulusResponseTask();
            var host = BuildTask(assessment, "Assessment", false, timeoutSeconds: 1f);
            bool done = false;
            var runner = new GeneralTaskRunner { Tasks = new List<ITask> { assessment } };

            host.StartCoroutine(InNextFrame(() => runner.Run(() => done = true)));
            Frames.RunSeconds(0.8);
            Assert.False(done);
            Frames.RunSeconds(0.4);

            Assert.True(done);
            var result = (SimpleStimulusResponseTaskTrialResult)assessment.TrialResult;
            Assert.True(result.timedOut);
            Assert.Equal(-1, result.selectedIndex);
            Assert.Equal(1, ((GeneralTaskOutput)assessment.TaskOutput()).wrongAnswers);
        }
    }
}
