/*
 * Drives a ContourProgressionController by hand over a two-stage scheme. The controller serves the
 * first stage's contour test as the GaborContourTask stage, then reads the threshold that the task
 * writes into the shared context under ThresholdOutKey. Once the session ends, it saves the
 * player's progress under ProgressSaveKey. The test checks that a threshold above the pass mark
 * earns gold, moves the saved stage on to 1 and records the gold score.
 */
using System.Collections.Generic;
using LightJson;
using RALNOFEN.Scripting;
using RALNOFEN.Users;
using Stimuli;
using Vision;
using Vision.PART;
using Xunit;

namespace Program.Tests.Vision
{
    /// <summary>A contour progression session: the node's test is served, passed, and the session's medal and stage are saved.</summary>
    [Collection("Unity frame loop")]
    public class ContourProgressionTests
    {
        /// <summary>
        /// The first stage's single test varies Bumpiness with inducer multiplier 2 and passes at
        /// 0.5; the second stage varies Count instead.
        /// </summary>
        const string Scheme = "{\"schemes\":[{\"id\":\"S\",\"type\":\"Standard\",\"stages\":[" +
            "{\"type\":\"Basic\",\"node\":{\"contourTests\":[{\"contour\":\"Circle_General\",\"parameter\":\"Bumpiness\",\"inducerMultiplier\":2,\"passThreshold\":0.5}]}}," +
            "{\"type\":\"Basic\",\"node\":{\"contourTests\":[{\"contour\":\"Circle_General\",\"parameter\":\"Count\",\"passThreshold\":3}]}}]}]}";

        [Fact]
        public void PassedSessionEarnsGoldAndMovesOneStageOn()
        {
            Frames.Reset();
            PlayerData.LogOut();
            PlayerData.AddUser("Ann", "ann01");
            PlayerData.LogIn("Ann");

            var results = new VisionResultsStageInfo { StageLabel = "Results" };
            // The task stage and all three results roles are found by StageLabel, so the property
            // names below must match these labels.
            var stages = new List<BatteryStageInfo> { new GaborContourTaskStageInfo { StageLabel = "Contour", ThresholdOutKey = "threshold" }, results };
            var properties = new ContourProgressionControllerProperties
            {
                ProgressionSchemeId = "S", ContourTaskStageName = "Contour", TaskResultsStageName = "Results",
                ModeResultsStageName = "Results", SessionResultsStageName = "Results", TotalSessionTime = -1, ProgressSaveKey = "Progress",
                ScoreConfig = new ContourProgressionScoreConfig { GoldWinRateThreshold = 0.8, SilverWinRateThreshold = 0.5, GoldLevelValue = 0.5, GoldScoreValue = 100 },
                ContourTaskPropertiesOverride = new ContourProgressionNullGroup(), DebugOptions = new ContourProgressionNullGroup()
            };
            var context = new GlobalRuntimeContext();
            // The task stage reads its output from this context, so the same instance must be
            // passed here and written to below.
            var controller = new ContourProgressionController(new ProgressionSubBatteryStageInfo(), properties, JsonValue.Parse(Scheme), stages, context, default);

            // The served stage takes its parameter and inducer multiplier from the first scheme
            // stage's contour test.
            var task = (GaborContourTaskStageInfo)controller.GetNextStageToRun().Result;
            Assert.Equal(ContourAdaptiveParameter.Bumpiness, task.Parameter);
            Assert.Equal(2, task.InducerMultiplier);

            // 0.7 clears the 0.5 pass threshold, so one test with one pass gives a win rate of
            // 1.0, above the 0.8 gold threshold.
            context.SetValue("threshold", 0.7);
            controller.OnStageFinished(task).Wait();

            // A null next stage means the session has finished after its single task.
            Assert.Null(controller.GetNextStageToRun().Result);
            JsonObject saved = PlayerData.GetJsonValue("Progress").AsJsonObject;
            Assert.Equal(1, saved["Stage"].AsInteger);
            Assert.Equal(1.5, saved["Level"].AsNumber);
            // The score equals GoldScoreValue, and Stage 1 is the index of the scheme's second
            // stage.
            Assert.Equal(100, saved["Score"].AsInteger);
        }
    }
}
