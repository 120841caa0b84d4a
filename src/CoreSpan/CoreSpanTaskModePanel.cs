/*
 * Turns a CoreSpan stage into a running task. BeginTask first stores the logging meta built from
 * the serialized stage info and script context, then passes the stage to BeginEFMatTask and shows
 * the quit panel. CreateController builds the span controller with the scene elements and a task
 * config made in CreateTaskConfig, which copies that meta along with the stage's settings and
 * timings.
 */
using EFMat;
using RALNOFEN.Scripting;
using Stimuli;
using UnityEngine;

namespace CoreSpan
{
    /// <summary>
    /// The panel of a CoreSpan stage: turns the stage's settings into the task config and runs the
    /// span controller on its scene elements.
    /// </summary>
    public class CoreSpanTaskModePanel : EFMatTaskModePanel
    {
        [SerializeField] protected CoreSpanTaskControllerViewElements controllerViewElements;

        protected override EFMatGeneralTaskController CreateController()
        {
            // The `as` cast gives null if Configure returns anything other than the span
            // controller.
            return new CoreSpanTaskController().Configure(new CoreSpanTaskControllerConfig
            {
                viewElements = controllerViewElements,
                taskConfig = CreateTaskConfig()
            }) as CoreSpanTaskController;
        }

        private CoreSpanTaskConfig CreateTaskConfig()
        {
            // The stage info must be a CoreSpanTaskStageInfo; otherwise this is null and the first
            // property read throws.
            var stageInfo = baseStageInfo as CoreSpanTaskStageInfo;
            // The stage's durations are cast to float seconds. The timed-out feedback reuses
            // FeedbackTime instead of keeping its own default.
            return new CoreSpanTaskConfig
            {
                LoggingMeta = _loggingMeta,
                taskOnlyType = stageInfo.TaskOnlyType,
                stimulusSetKey = stageInfo.StimulsSetKey,
                enablePractice = stageInfo.EnablePractice,
                enableRemedial = stageInfo.EnableRemedial,
                usingRemedial = stageInfo.UsingRemedial,
                practiceErrorsForRemedial = stageInfo.PracticeErrorsForRemedial,
                backSpaceLimit = stageInfo.BackSpaceLimit,
                customPracticeTrials = stageInfo.CustomPracticeTrials,
                customRemedialTrials = stageInfo.CustomRemedialTrials,
                difficultyAlgorithm = stageInfo.Algorithm,
                sequences = stageInfo.Sequence,
                TimingConfig = new CoreSpanTimingConfig
                {
                    encodeTime = (float)stageInfo.EncodeTime,
                    isiTime = (float)stageInfo.ISITime,
                    feedbackTime = (float)stageInfo.FeedbackTime,
                    feedbackLingerDuration = (float)stageInfo.FeedbackLingerDuration,
                    timedoutFeedbackTime = (float)stageInfo.FeedbackTime,
                    responseTimeoutTime = (float)stageInfo.ResponseTimeoutTime
                }
            };
        }

        public void BeginTask(CoreSpanTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
        {
            // Set before BeginEFMatTask, because CreateTaskConfig copies it into the config.
            _loggingMeta = new EFMatLoggingMeta
            {
                serializedBatteryStageInfo = baseStageInfo.Serialize(),
                serializedScriptingContext = scriptContext.Serialize()
            };
            BeginEFMatTask(baseStageInfo, scriptContext);
            // The quit panel is shown only after the task has been started.
            ShowQuitPanel();
        }
    }
}
