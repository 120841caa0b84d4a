/*
 * Builds a flanker stage's controller from the stage settings and starts the stage. BeginTask
 * stores the serialized stage info and script context as logging metadata, hands the stage to
 * BeginEFMatTask and shows the quit panel. CreateController pairs the scene's view elements with a
 * flanker task config from CreateTaskConfig, which copies the stage's switches, round counts,
 * stimulus layout, jitter, algorithm and the four timings, casting cueTime, panelScale and the
 * timings to float.
 */
using RALNOFEN.Scripting;
using EFMat;
using EFMatCongruency;
using Stimuli;
using UnityEngine;

namespace EFMatFlanker
{
    /// <summary>
    /// The panel of a flanker stage: copies the stage's settings into the task config and runs the
    /// flanker controller on the scene's view elements.
    /// </summary>
    public class EFMatFlankerTaskModePanel : EFMatTaskModePanel
    {
        /// <summary>
        /// Uses the base congruency element type.
        /// </summary>
        [SerializeField] protected EFMatCongruencyTaskControllerViewElements controllerViewElements;

        protected override EFMatGeneralTaskController CreateController()
        {
            var controllerConfig = new EFMatCongruencyTaskControllerConfig()
            {
                viewElements = controllerViewElements,
                taskConfg = CreateTaskConfig()
            };

            // Configure's result is cast with as, so another return type gives null.
            return new EFMatFlankerTaskController().Configure(controllerConfig) as EFMatFlankerTaskController;
        }

        private EFMatFlankerTaskConfig CreateTaskConfig()
        {
            // Reads the inherited baseStageInfo field; a stage of another type leaves stageInfo
            // null and the reads below throw NullReferenceException.
            var stageInfo = baseStageInfo as EFMatFlankerTaskStageInfo;
            return new EFMatFlankerTaskConfig()
            {
                LoggingMeta = _loggingMeta,
                taskOnlyType = stageInfo.TaskOnlyType,
                stimType = stageInfo.StimType,
                enableNewTutorial = stageInfo.EnableNewTutorial,
                enableTutorial = stageInfo.EnableTutorial,
                enablePractice = stageInfo.EnablePractice,
                enableRemedial = stageInfo.EnableRemedial,
                practiceRoundsPerStim = stageInfo.PracticeRoundsPerStim,
                assessmentRoundsPerStim = stageInfo.AssessmentRoundsPerStim,
                practiceErrorsForRemedial = stageInfo.PracticeErrorsForRemedial,
                cueTime = (float)stageInfo.CueTime,
                usingJitter = stageInfo.UsingJitter,
                jitterAmount = stageInfo.JitterAmount,
                stimSize = stageInfo.StimSize,
                stimSeparation = stageInfo.StimSeparation,
                panelScale = (float)stageInfo.PanelScale,
                algorithm = stageInfo.Algorithm,
                TimingConfig = new EFMatFlankerTimingConfig()
                {
                    responseTime = (float)stageInfo.ResponseTime,
                    stimDisplayTime = (float)stageInfo.StimDisplayTime,
                    feedbackTime = (float)stageInfo.FeedbackTime,
                    itiTime = (float)stageInfo.ITITime
                },
            };
        }

        public void BeginTask(EFMatFlankerTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
        {
            // Set before BeginEFMatTask so configs built afterwards carry this stage's metadata.
            _loggingMeta = new EFMatLoggingMeta()
            {
                serializedBatteryStageInfo = baseStageInfo.Serialize(),
                serializedScriptingContext = scriptContext.Serialize()
            };

            BeginEFMatTask(baseStageInfo, scriptContext);

            ShowQuitPanel();
        }
    }
}
