/*
 * Supplies a MuriTaskModePanel with a CoreEVT task controller and a CoreEVT config, copying each
 * setting from the stage's CoreEVTTaskStageInfo. CreateTaskConfig copies whatever _loggingMeta
 * holds when it runs, so SetLoggingMeta must already have filled it for the serialized stage info
 * and scripting context to reach the config. Under hub management the config step hands off to
 * CreateHubManagedTaskConfig, which here returns null.
 */
using Stimuli;
using UnityEngine;

public class CoreEVTTaskModePanel : NewMuri.MuriTaskModePanel
{
    /// <summary>
    /// A new controller object is built on each call; nothing in this class keeps a reference to
    /// it.
    /// </summary>
    protected override JALVOTIA.Core.ICoreTaskController CreateController()
    {
        return new CoreEVT.CoreEVTTaskController();
    }
    /// <summary>
    /// A plain as-cast with no fallback: if baseStageInfo is of another type this is null, and
    /// every StageInfo read in the stand-alone branch of CreateTaskConfig would throw.
    /// </summary>
    protected CoreEVTTaskStageInfo StageInfo => baseStageInfo as CoreEVTTaskStageInfo;

    protected override JALVOTIA.Core.ICoreTaskConfig CreateTaskConfig()
    {
        // Hub-managed stages branch off here, before StageInfo is read at all.
        if (IsHubManaged()) return CreateHubManagedTaskConfig();

        // The keyboard key list is always the empty string here, so only the on/off and label
        // flags take effect. Datasets is used whenever it differs from "": Datasets "" with
        // DatasetId "a" looks up "a". A null Datasets also differs from "" and is passed to
        // GetAsset as is. The cast throws if ControllerViewElements is not a
        // CoreEVTTaskControllerViewElements.
        return new CoreEVT.CoreEVTTaskConfig
        {
            LoggingMeta = _loggingMeta,
            taskOnly = StageInfo.TaskOnly,
            enableAssessment = StageInfo.EnableAssessment,
            enablePractice = StageInfo.EnablePractice,
            enableRemedial = StageInfo.EnableRemedial,
            enableNewTutorial = StageInfo.TutorialMode,
            TimingConfig = new CoreEVT.CoreEVTTimingConfig
            {
                itiDuration = StageInfo.ITIDuration,
                stimDisplayTime = StageInfo.StimulusDisplayTime,
                responseTimeOutTime = StageInfo.ResponseTimeOutTime,
                feedbackDuration = StageInfo.FeedbackDuration,
                fixedStimDuration = StageInfo.FixedStimDuration,
                responseDelayDuration = StageInfo.ResponseDelayDuration,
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
            DatasetSourceAsset = ((CoreEVT.CoreEVTTaskControllerViewElements)ControllerViewElements)
                        .datasetSourceCollectionAsset.GetAsset(StageInfo.Datasets != "" ? StageInfo.Datasets : StageInfo.DatasetId),
            useDifficultyAlgorithm = StageInfo.UseDifficultyAlgorithm,
            itemSelector = StageInfo.ItemSelector,
            difficultyAlgorithm = StageInfo.Algorithm,
            useSubmitButton = StageInfo.UseSubmitButton,
            submitButtonText = StageInfo.SubmitButtonText,
            enableSkip = StageInfo.EnableSkip,
            skipButtonKey = StageInfo.SkipButtonKey,
            enableReplay = StageInfo.EnableReplay,
            StimulusOptions = StageInfo.StimulusOption,
            ResponseOptions = StageInfo.ResponseOption,
            disableResponseDuringStim = StageInfo.DisableResponseDuringStim,
            unlimitedResponseTime = StageInfo.UnlimitedResponseTime,
            popupScreen = StageInfo.PopupScreen
        };
    }

    /// <summary>
    /// Returns no config, so a hub-managed CoreEVT stage gets null back from CreateTaskConfig.
    /// </summary>
    protected override JALVOTIA.Core.ICoreTaskConfig CreateHubManagedTaskConfig()
    {
        return null;
    }

    /// <summary>
    /// Replaces _loggingMeta on each call with a new PartLoggingMeta built from both serialized
    /// inputs.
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
    /// Calls OnConfirmedQuit directly; this class asks for no confirmation first.
    /// </summary>
    public void TappedQuit()
    {
        OnConfirmedQuit();
    }

    /// <summary>
    /// Looks up by DatasetId only, never Datasets, so it can return a different asset from the one
    /// placed in the config whenever Datasets is set.
    /// </summary>
    public CoreEVT.CoreEVTDatasetSourceAsset GetCoreEVTDatasetSourceAsset()
    {
        return ((CoreEVT.CoreEVTTaskControllerViewElements)ControllerViewElements)
                        .datasetSourceCollectionAsset.GetAsset(StageInfo.DatasetId);
    }
}
