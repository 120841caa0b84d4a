/*
 * Supplies a MuriTaskModePanel with a Back2 controller and a Back2TaskConfig. The config is built
 * either entirely from the stage's NewBack2TaskStageInfo or, under hub management, from a mix of
 * the hub's Back2-prefixed settings and StageInfo. When baseStageInfo is not a
 * NewBack2TaskStageInfo, StageInfo falls back to HubPartStageInfo, which is what lets the hub path
 * read timing and keyboard values. Both paths copy the _loggingMeta that SetLoggingMeta builds
 * from the serialized stage info and scripting context, so it has to be set before the config is
 * built.
 */
using Stimuli;
using UnityEngine;

public class NewBack2TaskModePanel : NewMuri.MuriTaskModePanel
{
    /// <summary>
    /// Creates a new Back2TaskController on each call; nothing here caches it.
    /// </summary>
    protected override JALVOTIA.Core.ICoreTaskController CreateController()
    {
        return new NewBack2.Back2TaskController();
    }
    /// <summary>
    /// The stage as a NewBack2TaskStageInfo; under the hub, a default one of that type
    /// (HubPartStageInfo), whose settings the hub's own override.
    /// </summary>
    protected NewBack2TaskStageInfo StageInfo => baseStageInfo as NewBack2TaskStageInfo ?? HubPartStageInfo<NewBack2TaskStageInfo>();

    protected override JALVOTIA.Core.ICoreTaskConfig CreateTaskConfig()
    {
        // Hub-managed stages leave here; everything below is the stand-alone path.
        if (IsHubManaged()) return CreateHubManagedTaskConfig();

        // Unlike the Core panels, the key list comes from KeyboardInputs, and trials are given as
        // fixed counts plus a datasetId and trialJsonFile instead of a dataset asset.
        // enableTutorial and enableNewTutorial are separate switches, filled from EnableTutorial
        // and TutorialMode respectively. This is the only Back2 path that sets enableAssessment,
        // the opacities and the stimulus offset and scale.
        return new NewBack2.Back2TaskConfig
        {
            LoggingMeta = _loggingMeta,
            taskOnly = StageInfo.TaskOnly,
            enableAssessment = StageInfo.EnableAssessment,
            enableTutorial = StageInfo.EnableTutorial,
            enablePractice = StageInfo.EnablePractice,
            enableRemedial = StageInfo.EnableRemedial,
            enableNewTutorial = StageInfo.TutorialMode,
            TimingConfig = new NewBack2.Back2TimingConfig
            {
                itiDuration = StageInfo.ITIDuration,
                stimDisplayTime = StageInfo.StimulusDisplayTime,
                responseTimeOutTime = StageInfo.ResponseTimeOutTime,
                feedbackDuration = StageInfo.FeedbackDuration,
                noResponseRequiredTimeOutTime = StageInfo.NoResponseRequiredTimeoutTime,
                fixedStimDuration = StageInfo.FixedStimDuration
            },
            fixedTrials = StageInfo.Trials,
            fixedPracticeTrials = StageInfo.PracticeTrials,
            datasetId = StageInfo.DatasetId,
            trialJsonFile = StageInfo.TrialJsonFile,
            feedbackSettings = StageInfo.FeedbackSettings,
            enabledResponseButtonOpacity = StageInfo.EnabledResponseButtonOpacity,
            disabledResponseButtonOpacity = StageInfo.DisabledResponseButtonOpacity,
            KeyboardConfig = new JALVOTIA.Core.GeneralTaskResponseKeyboardInputConfig
            {
                keyboardInputsEnabled = StageInfo.UsingKeyboardInputs,
                keyListString = StageInfo.KeyboardInputs,
                keyLabelsEnabled = StageInfo.UsingKeyboardTextLabels
            },
            stimulusVerticalOffset = StageInfo.StimulusVerticalOffset,
            stimulusScale = StageInfo.StimulusScale
        };
    }

    /// <summary>
    /// hubInfo comes from an as-cast, so if baseStageInfo is not a NewMuriHubTaskStageInfo it is
    /// null and the first hub read throws. StageInfo in this method resolves through the
    /// HubPartStageInfo fallback whenever baseStageInfo is not also a NewBack2TaskStageInfo.
    /// </summary>
    protected override JALVOTIA.Core.ICoreTaskConfig CreateHubManagedTaskConfig()
    {
        // Same as above, but overrides any returned from the Task Stage Info popup with dedicated MuRI Hub Settings
        var hubInfo = baseStageInfo as NewMuriHubTaskStageInfo;
        // Trial lists, dataset and phase switches come from the hub, but timing, the tutorial
        // mode, the keyboard keys and the feedback settings still come from StageInfo.
        // enableAssessment and button opacities are not set here and keep the config type's defaults.
        return new NewBack2.Back2TaskConfig
        {
            LoggingMeta = _loggingMeta,
            taskOnly = hubInfo.Back2TaskOnly,
            enableTutorial = hubInfo.Back2EnableTutorial,
            enablePractice = hubInfo.Back2EnablePractice,
            enableRemedial = hubInfo.Back2EnableRemedial,
            enableNewTutorial = StageInfo.TutorialMode,
            TimingConfig = new NewBack2.Back2TimingConfig
            {
                itiDuration = StageInfo.ITIDuration,
                stimDisplayTime = StageInfo.StimulusDisplayTime,
                responseTimeOutTime = StageInfo.ResponseTimeOutTime,
                feedbackDuration = StageInfo.FeedbackDuration,
                noResponseRequiredTimeOutTime = StageInfo.NoResponseRequiredTimeoutTime,
                fixedStimDuration = StageInfo.FixedStimDuration
            },
            KeyboardConfig = new JALVOTIA.Core.GeneralTaskResponseKeyboardInputConfig
            {
                keyboardInputsEnabled = StageInfo.UsingKeyboardInputs,
                keyListString = StageInfo.KeyboardInputs,
                keyLabelsEnabled = StageInfo.UsingKeyboardTextLabels
            },
            feedbackSettings = StageInfo.FeedbackSettings,
            fixedTrials = hubInfo.Back2Trials,
            fixedPracticeTrials = hubInfo.Back2PracticeTrials,
            datasetId = hubInfo.Back2DatasetId,
            trialJsonFile = hubInfo.Back2TrialJsonFile
        };
    }

    /// <summary>
    /// Replaces _loggingMeta on each call; both CreateTaskConfig and CreateHubManagedTaskConfig
    /// copy it, so it must be set before either runs for the meta to appear in the config.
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
    /// Calls OnConfirmedQuit directly; this class asks for no confirmation.
    /// </summary>
    public void TappedQuit()
    {
        OnConfirmedQuit();
    }
}
