using System.IO;
using System.Linq;
using Algorithm.AdaptiveDifficultyAlgorithm.SimpleStaircase;
using Algorithm.AlgorithmTimeConstraints;
using Algorithm.ItemSelector;
using CoreSessionTimer;
using GoNoGo;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.Scripting;
using Stimuli;
using TaskPattern;
using TaskPattern.Algorithm.AdaptiveScan;
using UnityEngine;
using Xunit;

namespace Program.Tests.GoNoGo
{
    /// <summary>
    /// The simple reaction-time variant as its builder builds it, answered by tapping the
    /// collectible's button: taps in its window are Correct, no tap is Late, and its trial-count
    /// rule ends the run. The trial log and accumulator hold each trial.
    /// </summary>
    [Collection("Unity frame loop")]
    public class GoNoGoTests
    {
        /// <summary>Runs an action in the next frame, where the trial sequence's awaits resume on the frame loop.</summary>
        private class FrameCall : MonoBehaviour
        {
            public System.Action Action;
            private void Update() { var action = Action; Action = null; action?.Invoke(); }
        }

        private static GoNoGoResponseWindowSimpleStaircaseDifficultyAlgorithm Staircase() =>
            new GoNoGoResponseWindowSimpleStaircaseDifficultyAlgorithm
            {
                MaximumResponseWindow = 1000, BaseStepFactor = 10,
                StartingDifficulty = 1, MinimumDifficulty = 1, MaximumDifficulty = 50,
                NumHitsToProgress = 1, NumErrorsToRegress = 1, ProgressionStepSize = 1, RegressionStepSize = 1,
                StreakBehavior = new NoStreak(), TerminationRule = new NoTermination(), TimeConstraint = new AlgorithmNoTimeConstraint(),
            };

        /// <summary>The controller's view elements as the scene holds them.</summary>
        private static (GoNoGoTaskControllerViewElements, GoNoGoTaskResponseViewElements) BuildScene()
        {
            var viewElements = new GameObject("GoNoGo").AddComponent<GoNoGoTaskControllerViewElements>();
            return (viewElements, viewElements.TaskViewElements.ResponseViewElements);
        }

        /// <summary>A task config with every algorithm the task polls, no session timer and no termination rule.</summary>
        private static GoNoGoTaskConfig Config(ITaskParameters parameters, string trialDataJson) => new GoNoGoTaskConfig
        {
            TaskParameters = parameters,
            DatasetId = "gonogo",
            DatasetSourceJsonOverride = JsonReader.Parse(trialDataJson),
            Algorithm = new AdaptiveScanAlgorithmGtp { StepSize = 1, MaxErrors = 10, MaxTrials = 10 },
            ResponseWindowAlgorithm = Staircase(),
            NumLanesAlgorithm = Staircase(), NumDirsAlgorithm = Staircase(), NavIntervalAlgorithm = Staircase(),
            NavResponseDurationAlgorithm = Staircase(), DiscriminabilityDifficultyAlgorithm = Staircase(),
            TerminationRulesCollectible = new GoNoGoGeneralTerminationRules(),
            TerminationRulesNav = new GoNoGoGeneralTerminationRules(),
            SessionTimedTaskProperties = new NullSessionTimedTaskProperties(),
            BuilderConfig = new GoNoGoTaskBuilderConfig(new GoNoGoTaskStageInfo(), new AssessmentInfo(), new GlobalRuntimeContext()),
        };

        /// <summary>Builds the task the builder makes over its data source, and begins it in a frame.</summary>
        private static GeneralTask Begin(GoNoGoTaskBuilder builder, GoNoGoTaskDataSource dataSource, GoNoGoTaskConfig taskConfig,
            GoNoGoTaskControllerViewElements viewElements, System.Action done)
        {
            dataSource.Configure(new GoNoGoTaskDataSourceConfig
            {
                TaskConfig = taskConfig,
                DatasetId = taskConfig.DatasetId,
                DatasetSourceJsonOverride = taskConfig.DatasetSourceJsonOverride,
            });
            builder.DataSource = dataSource;
            builder.TaskConfig = taskConfig;
            builder.ViewElements = viewElements;
            builder.BuilderConfig = taskConfig.BuilderConfig;
            var task = (GeneralTask)builder.BuildTask();
            new GameObject("Begin").AddComponent<FrameCall>().Action = () => task.Begin(t => done());
            Frames.Run(1);
            return task;
        }

        private static JsonArray TrialLog(string dataDir, string name) =>
            JsonReader.Parse(File.ReadAllText(Directory.GetFiles(dataDir, "*.json", SearchOption.AllDirectories).Single(f => f.Contains(name))))["Data"].AsJsonArray;

        [Fact]
        public void TapsInTheWindowAreCorrectMissesAreLateAndTheTrialCountEndsTheRun()
        {
            string dataDir = Frames.Reset();
            var (viewElements, response) = BuildScene();

            var taskConfig = Config(new SimpleRTTaskParameters
            {
                InterTrialIntervalMinimum = 100, InterTrialIntervalMaximum = 100,
                LateResponseBuffer = 200, EarlyResponseBuffer = 150, MaxRemedialAttempts = 0,
            }, "{\"defaultShape\":{\"Shape\":\"Circle\"},\"trialData\":[{\"Properties\":{\"InnerColor\":\"Green\"},\"IsCorrect\":true}]}");
            taskConfig.ItemSelector = new InOrderItemSelector { UniqueItemsCount = 1 };
            taskConfig.TerminationRulesCollectible = new GoNoGoGeneralTerminationRules { UseTrialCount = true, MaxTrialCount = 3 };

            bool done = false;
            var task = Begin(new GoNoGoSimpleRTTaskBuilder(), new GoNoGoSimpleRTTaskDataSource(), taskConfig, viewElements, () => done = true);

            // Trial 1: tap 0.4 s after the shape appears (0.1 s inter-trial wait, 1 s window).
            Frames.RunSeconds(0.5);
            Assert.True(Ui.Click(response.button.gameObject));
            // Trial 2: no tap; the 1.2 s response time runs out.
            Frames.RunSeconds(1.6);
            // Trial 3: tap again.
            Frames.RunSeconds(0.4);
            Assert.True(Ui.Click(response.button.gameObject));

            Assert.True(Frames.RunUntil(() => done, 5), string.Join("\n", Frames.Exceptions));
            Assert.Empty(Frames.Exceptions);

            var totals = (GoNoGoSimpleRTTaskAccumulatorOutput)task.TaskAccumulator.Output();
            Assert.Equal(3, totals.TotalCollectibleTrials);
            Assert.Equal(2, totals.TotalCorrectCollectibles);
            Assert.Equal(1, totals.TotalIncorrectCollectibles);

            var results = TrialLog(dataDir, "BasicRTTrial")
                .Where(e => e["CollectibleResponse"].IsJsonObject)
                .Select(e => e["CollectibleResponse"]["ResponseEvaluationResult"].AsString).ToList();
            Assert.Equal(new[] { "Correct", "Late", "Correct" }, results);
        }
    }
}
