/*
 * Builds the fluency controller for a stage. The stage info's fields are copied into a new task
 * config, the chosen dataset becomes that config's dataset flags, and the config goes to the
 * controller together with the view elements set in the inspector. BeginTask records the logging
 * meta before it starts the stage, so every config built after that point carries it.
 */
using RALNOFEN.Scripting;
using EFMat;
using Stimuli;
using UnityEngine;

namespace EFMatFluency
{
    /// <summary>
    /// The panel of a fluency stage: copies the stage's settings into the task config and runs
    /// the fluency controller on the scene's view elements.
    /// </summary>
    public class EFMatFluencyTaskModePanel : EFMatTaskModePanel
    {
        [SerializeField] protected EFMatFluencyTaskControllerViewElements controllerViewElements;

        protected override EFMatGeneralTaskController CreateController()
        {
            var controllerConfig = new EFMatFluencyTaskControllerConfig()
            {
                viewElements = controllerViewElements,
                taskConfg = CreateTaskConfig()
            };

            return new EFMatFluencyTaskController().Configure(controllerConfig) as EFMatFluencyTaskController;
        }

        /// <summary>
        /// Requires baseStageInfo to be an EFMatFluencyTaskStageInfo; any other type gives a null
        /// stageInfo, and the first field read on it throws.
        /// </summary>
        private EFMatFluencyTaskConfig CreateTaskConfig()
        {
            var stageInfo = baseStageInfo as EFMatFluencyTaskStageInfo;
            var config = new EFMatFluencyTaskConfig()
            {
                LoggingMeta = _loggingMeta,
                taskOnly = stageInfo.TaskOnly,
                enableNewTutorial = stageInfo.EnableNewTutorial,
                enableTutorial = stageInfo.EnableTutorial,
                enablePractice = stageInfo.EnablePractice,
                enableRemedial = stageInfo.EnableRemedial,
                enableAssessment = stageInfo.EnableAssessment,
                practiceErrorsForRemedial = stageInfo.PracticeErrorsForRemedial,
                numberSet = stageInfo.NumberSet,
                blockSampleCountPerNumberSet = stageInfo.BlockSampleCountPerNumberSet,
                randomSetFirst = stageInfo.RandomSetFirst,
                durationPerSet = stageInfo.DurationPerSet,
                showTimer = stageInfo.ShowTimer,
                feedbackSettings = stageInfo.FeedbackSettings,
                TimingConfig = new EFMatFluencyTimingConfig()
                {
                    assessmentTimer = (float)stageInfo.AssessmentTime,
                    responseTime = (float)stageInfo.ResponseTime,
                    feedbackTime = (float)stageInfo.FeedbackTime,
                    itiTime = (float)stageInfo.ITITime
                },
            };
            // The dataset flags are not in the initializer. SelectDataset is the only place they
            // are set, and it also stores the enum in datasetList.
            config.SelectDataset(stageInfo.Dataset);
            return config;
        }

        public void BeginTask(EFMatFluencyTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
        {
            // The stage info and the script context are serialized here. The trial logger later
            // writes them to the trial log's header, and the summary logger writes the script
            // context as its Parameters.
            _loggingMeta = new EFMatLoggingMeta()
            {
                serializedBatteryStageInfo = baseStageInfo.Serialize(),
                serializedScriptingContext = scriptContext.Serialize()
            };

            // _loggingMeta must already be assigned at this point, because CreateTaskConfig copies
            // it into the config.
            BeginEFMatTask(baseStageInfo, scriptContext);

            ShowQuitPanel();
        }
    }
}
