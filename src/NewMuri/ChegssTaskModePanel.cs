/*
 * Configures a Chegss task mode panel. It builds the task config from the current stage info and
 * the controller's view elements, supplies logging metadata, and creates the task controller.
 * CreateTaskConfig copies _loggingMeta as SetLoggingMeta last left it, so the metadata in the
 * config depends on that call having happened first. Outside hub-managed mode, nearly every config
 * value is read straight from StageInfo.
 */
using RALNOFEN.Datasets;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using Chegss;
using UnityEngine;

namespace NewMuri
{
    public class ChegssTaskModePanel : NewMuri.MuriTaskModePanel
    {
        /// <summary>
        /// This is a hard cast, so it throws InvalidCastException if the view elements are of
        /// another type.
        /// </summary>
        protected ChegssTaskControllerViewElements ChegssControllerViewElements => (ChegssTaskControllerViewElements)ControllerViewElements;
        /// <summary>
        /// Uses as, so this is null when baseStageInfo is not a ChegssTaskStageInfo, and any member
        /// access on it would then throw.
        /// </summary>
        protected Stimuli.ChegssTaskStageInfo StageInfo => baseStageInfo as Stimuli.ChegssTaskStageInfo;
        protected override JALVOTIA.Core.ICoreTaskConfig CreateTaskConfig()
        {
            // In hub-managed mode the result is whatever CreateHubManagedTaskConfig returns, which
            // in this class is null.
            if (IsHubManaged())
            {
                return CreateHubManagedTaskConfig();
            }

            // The timing values are cast to float from StageInfo's numeric properties.
            // keyListString is left empty. For the dataset, a non-empty Datasets string wins over
            // DatasetId: for example, Datasets "" with DatasetId "A" looks up "A".
            return new ChegssTaskConfig()
            {
                LoggingMeta = _loggingMeta,
                //Debug
                taskOnly = StageInfo.TaskOnly,
                //Toggle Modes
                enableAssessment = StageInfo.EnableAssessment,
                enablePractice = StageInfo.EnablePractice,
                enableRemedial = StageInfo.EnableRemedial,

                enableNewTutorial = StageInfo.TutorialMode,
                //Timing Elements
                TimingConfig = new ChegssTimingConfig()
                {
                    itiDuration = (float) StageInfo.ITIDuration,
                    delayDuration = (float) StageInfo.DelayDuration,
                    responseTimeOutTime = (float) StageInfo.ResponseTimeOutTime,
                    feedbackDuration = (float) StageInfo.FeedbackDuration,
                    stimDelayDuration = (float) StageInfo.WordDelayDuration
                },
                //Feedback Settings
                feedbackSettings = StageInfo.FeedbackSettings,
                useFeedbackContinueButton = StageInfo.UseFeedbackContinueButton,

                enabledResponseButtonOpacity = StageInfo.EnabledResponseButtonOpacity,
                disabledResponseButtonOpacity = StageInfo.DisabledResponseButtonOpacity,

                KeyboardConfig = new JALVOTIA.Core.GeneralTaskResponseKeyboardInputConfig()
                {
                    keyboardInputsEnabled = StageInfo.UsingKeyboardInputs,
                    keyListString = "",
                    keyLabelsEnabled = StageInfo.UsingKeyboardTextLabels
                },

                DatasetSourceAsset = ChegssControllerViewElements.datasetSourceCollectionAsset.GetAsset(
                     StageInfo.Datasets != "" ? StageInfo.Datasets : StageInfo.DatasetId),
                //Difficulty Algorithm
                useDifficultyAlgorithm = StageInfo.UseDifficultyAlgorithm,
                itemSelector = StageInfo.ItemSelector,
                difficultyAlgorithm = StageInfo.Algorithm,
                //Submit Behavior
                useSubmitButton = StageInfo.UseSubmitButton,
                submitButtonText = StageInfo.SubmitButtonText,
                //Skip logic
                enableSkip = StageInfo.EnableSkip,
                skipButtonKey = StageInfo.SkipButtonKey,
                //Ending
                StimulusOptions = StageInfo.StimulusOption,
                ResponseOptions = StageInfo.ResponseOption,
                terminateAfterNTrials = StageInfo.TerminateAfterNTrials,
                //Audio
                MasterVolume = (float)StageInfo.MasterVolume,
                noiseVolume = (float)StageInfo.NoiseVolume,
            };
        }

        protected override JALVOTIA.Core.ICoreTaskConfig CreateHubManagedTaskConfig()
        {
            // With this override, hub-managed panels receive no task config.
            return null;
        }

        protected override void SetLoggingMeta(Stimuli.GeneralBatteryStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
        {
            // Both the stage info and the scripting context are serialized at this moment, so
            // later changes to either do not reach the stored metadata.
            _loggingMeta = new JALVOTIA.Core.PartLoggingMeta()
            {
                serializedBatteryStageInfo = baseStageInfo.Serialize(),
                serializedScriptingContext = scriptContext.Serialize()
            };
        }

        public void TappedQuit()
        {
            // A public wrapper that runs the inherited confirmed-quit path.
            OnConfirmedQuit();
        }

        public ChegssDatasetSourceAsset GetChegssDatasetSourceAsset()
        {
            // Unlike CreateTaskConfig, this always looks up by DatasetId and ignores Datasets.
            return ChegssControllerViewElements.datasetSourceCollectionAsset.GetAsset(StageInfo.DatasetId);
        }

        protected override JALVOTIA.Core.ICoreTaskController CreateController()
        {
            // Each call returns a new controller instance.
            return new ChegssTaskController();
        }
    }
}
