/*
 * Supplies a MuriTaskModePanel with a CoreGilt task controller and a CoreGilt config copied from
 * the stage's CoreGiltTaskStageInfo. The config has the same layout as the CoreEVT panel's, but
 * its timing values are cast to float, it adds unlimited stimulus and response switches plus
 * response button size and font settings, and it has no replay, response delay or popup fields.
 * SetLoggingMeta fills the _loggingMeta that CreateTaskConfig copies, and the hub-managed path
 * returns null.
 */
using Stimuli;
using UnityEngine;

public class CoreGiltTaskModePanel : NewMuri.MuriTaskModePanel
{
    /// <summary>
    /// Builds a fresh CoreGiltTaskController on every call.
    /// </summary>
    protected override JALVOTIA.Core.ICoreTaskController CreateController()
    {
        return new CoreGilt.CoreGiltTaskController();
    }
    /// <summary>
    /// No fallback: when baseStageInfo is not a CoreGiltTaskStageInfo this is null, and the
    /// stand-alone branch of CreateTaskConfig would throw on its first read.
    /// </summary>
    protected CoreGiltTaskStageInfo StageInfo => baseStageInfo as CoreGiltTaskStageInfo;

    protected override JALVOTIA.Core.ICoreTaskConfig CreateTaskConfig()
    {
        // Returns before any StageInfo read when the stage is hub-managed.
        if (IsHubManaged()) return CreateHubManagedTaskConfig();

        // The four durations are cast to float; FixedStimDuration and the two unlimited flags pass
        // through unchanged, as does FontSize, while ResponseButtonSize is cast. The key list
        // stays "", and the dataset comes from Datasets unless that equals "", in which case
        // DatasetId is used.
        return new CoreGilt.CoreGiltTaskConfig
        {
            LoggingMeta = _loggingMeta,
            taskOnly = StageInfo.TaskOnly,
            enableAssessment = StageInfo.EnableAssessment,
            enablePractice = StageInfo.EnablePractice,
            enableRemedial = StageInfo.EnableRemedial,
            enableNewTutorial = StageInfo.TutorialMode,
            TimingConfig = new CoreGilt.CoreGiltTimingConfig
            {
                itiDuration = (float)StageInfo.ITIDuration,
                stimDisplayTime = (float)StageInfo.StimulusDisplayTime,
                responseTimeOutTime = (float)StageInfo.ResponseTimeOutTime,
                feedbackDuration = (float)StageInfo.FeedbackDuration,
                fixedStimDuration = StageInfo.FixedStimDuration,
                unlimitedStimDuration = StageInfo.UnlimitedStimDuration,
                unlimitedResponseDuration = StageInfo.UnlimitedResponseDuration

            },
            feedbackSettings = StageInfo.FeedbackSettings,
            useFeedbackContinueButton = StageInfo.UseFeedbackContinueButton,
            enabledResponseButtonOpacity = StageInfo.EnabledResponseButtonOpacity,
            disabledResponseButtonOpacity = StageInfo.DisabledResponseButtonOpacity,
            KeyboardConfig = new JALVOTIA.Core.GeneralTaskResponseKeyboardInputConfig
            {
                keyboardInputsEnabled = StageInfo.UsingKeyboardInputs,
                keyListString = "",
                keyLabelsEnabled = StageInfo.UsingKeyboardTextLabels
            },
            DatasetSourceAsset = ((CoreGilt.CoreGiltTaskControllerViewElements)ControllerViewElements)
                        .datasetSourceCollectionAsset.GetAsset(StageInfo.Datasets != "" ? StageInfo.Datasets : StageInfo.DatasetId),
            useDifficultyAlgorithm = StageInfo.UseDifficultyAlgorithm,
            itemSelector = StageInfo.ItemSelector,
            difficultyAlgorithm = StageInfo.Algorithm,
            useSubmitButton = StageInfo.UseSubmitButton,
            submitButtonText = StageInfo.SubmitButtonText,
            enableSkip = StageInfo.EnableSkip,
            skipButtonKey = StageInfo.SkipButtonKey,
            StimulusOptions = StageInfo.StimulusOption,
            ResponseOptions = StageInfo.ResponseOption,
            responseButtonSize = (float)StageInfo.ResponseButtonSize,
            fontSize = StageInfo.FontSize,
            fontName = StageInfo.FontName,
            fontStyle = StageInfo.FontStyle

        };
    }

    /// <summary>
    /// Returns no config, so CreateTaskConfig yields null for a hub-managed CoreGilt stage.
    /// </summary>
    protected override JALVOTIA.Core.ICoreTaskConfig CreateHubManagedTaskConfig()
    {
        return null;
    }

    /// <summary>
    /// Overwrites _loggingMeta with both serialized inputs; CreateTaskConfig reads it afterwards.
    /// </summary>
    protected override void SetLoggingMeta(GeneralBatteryStageInfo baseStageInfo, RALNOFEN.Scripting.GlobalRuntimeContext scriptContext)
    {
        _loggingMeta = new JALVOTIA.Core.PartLoggingMeta()
        {
            serializedBatteryStageInfo = baseStageInfo.Serialize(),
            serializedScriptingContext = scriptContext.Serialize()
        };
    }

    /// <summary>
    /// Calls OnConfirmedQuit directly, with no prompt in this class.
    /// </summary>
    public void TappedQuit()
    {
        OnConfirmedQuit();
    }

    /// <summary>
    /// Uses DatasetId alone, so it can differ from the config's asset when Datasets is non-empty;
    /// the cast throws for any other view-elements type.
    /// </summary>
    public CoreGilt.CoreGiltDatasetSourceAsset GetCoreGiltDatasetSourceAsset()
    {
        return ((CoreGilt.CoreGiltTaskControllerViewElements)ControllerViewElements)
                        .datasetSourceCollectionAsset.GetAsset(StageInfo.DatasetId);
    }
}
