/*
 * Supplies a MuriTaskModePanel with a DmccAxCpt controller and a config that sets cue, delay,
 * border, probe, feedback and ITI durations, plus two separate response timeouts. The stand-alone
 * path copies StageInfo, including a second set of tutorial, practice and remedial switches and a
 * second practice trial list. The hub path takes the phase switches, trial lists and most timing
 * values from the hub's AxCpt settings and sets the dataset to "default". StageInfo falls back to
 * HubPartStageInfo when baseStageInfo is not a NewDmccAxCptTaskStageInfo. Both paths copy the
 * _loggingMeta that SetLoggingMeta builds.
 */
using RALNOFEN.Localization;
using RALNOFEN.UI.Text;
using NewDmccAxCpt;
using Stimuli;
using UnityEngine;

public class NewDmccAxCptTaskModePanel : NewMuri.MuriTaskModePanel
{
    /// <summary>
    /// Re-casts on every access and throws InvalidCastException if ControllerViewElements is not a
    /// DmccAxCptTaskControllerViewElements.
    /// </summary>
    protected DmccAxCptTaskControllerViewElements AxcptControllerViewElements => (NewDmccAxCpt.DmccAxCptTaskControllerViewElements)ControllerViewElements;
    /// <summary>
    /// The stage as a NewDmccAxCptTaskStageInfo; under the hub, a default one of that type
    /// (HubPartStageInfo), whose settings the hub's own override.
    /// </summary>
    protected Stimuli.NewDmccAxCptTaskStageInfo StageInfo => baseStageInfo as Stimuli.NewDmccAxCptTaskStageInfo ?? HubPartStageInfo<Stimuli.NewDmccAxCptTaskStageInfo>();

    protected override JALVOTIA.Core.ICoreTaskConfig CreateTaskConfig()
    {
        // Hub-managed stages return here before any stand-alone setting is copied.
        if (IsHubManaged()) return CreateHubManagedTaskConfig();

        // Every duration is cast to float except FixedStimDuration, which passes through;
        // Response1TimeoutTime and Response2TimeoutTime fill two distinct timeouts. The ...2
        // switches and fixedPracticeTrials2 are copied beside their first-phase counterparts, and
        // keys come from KeyboardInputs. Unlike the hub path, this path takes the dataset and
        // trial JSON from StageInfo.
        return new NewDmccAxCpt.DmccAxCptTaskConfig
        {
            datasetId = StageInfo.DatasetId,
            trialJsonFile = StageInfo.TrialJsonFile,
            LoggingMeta = _loggingMeta,
            taskOnly = StageInfo.TaskOnly,
            enableAssessment = StageInfo.EnableAssessment,
            enableTutorial = StageInfo.EnableTutorial,
            enablePractice = StageInfo.EnablePractice,
            enableRemedial = StageInfo.EnableRemedial,
            enableTutorial2 = StageInfo.EnableTutorial2,
            enablePractice2 = StageInfo.EnablePractice2,
            enableRemedial2 = StageInfo.EnableRemedial2,
            enableNewTutorial = StageInfo.TutorialMode,
            TimingConfig = new NewDmccAxCpt.DmccAxCptTimingConfig
            {
                cueDuration = (float)StageInfo.CueDuration,
                delayDuration = (float)StageInfo.DelayDuration,
                borderDuration = (float)StageInfo.BorderDuration,
                probeDuration = (float)StageInfo.ProbeDuration,
                feedbackDuration = (float)StageInfo.FeedbackDuration,
                itiDuration = (float)StageInfo.ITIDuration,
                response1Timeout = (float)StageInfo.Response1TimeoutTime,
                response2Timeout = (float)StageInfo.Response2TimeoutTime,
                fixedStimDuration = StageInfo.FixedStimDuration
            },
            feedbackSettings = StageInfo.FeedbackSettings,
            leftButtonText = StageInfo.LeftButtonText,
            rightButtonText = StageInfo.RightButtonText,
            enabledResponseButtonOpacity = StageInfo.EnabledResponseButtonOpacity,
            disabledResponseButtonOpacity = StageInfo.DisabledResponseButtonOpacity,
            fontSize = StageInfo.FontSize,
            fontName = StageInfo.FontName,
            fontStyle = StageInfo.FontStyle,
            itiColor = StageInfo.ITIColor,
            fixedTrials = StageInfo.Trials,
            fixedPracticeTrials = StageInfo.PracticeTrials,
            fixedPracticeTrials2 = StageInfo.PracticeTrials2,
            KeyboardConfig = new JALVOTIA.Core.GeneralTaskResponseKeyboardInputConfig
            {
                keyboardInputsEnabled = StageInfo.UsingKeyboardInputs,
                keyListString = StageInfo.KeyboardInputs,
                keyLabelsEnabled = StageInfo.UsingKeyboardTextLabels
            }
        };
    }

    /// <summary>
    /// hubInfo is null if baseStageInfo is not a NewMuriHubTaskStageInfo, and the first hub read
    /// would then throw. The two response timeouts are read from hub fields without the AxCpt
    /// prefix that the other hub fields carry, and feedbackDuration is taken from StageInfo even
    /// though the other durations come from the hub.
    /// </summary>
    protected override JALVOTIA.Core.ICoreTaskConfig CreateHubManagedTaskConfig()
    {
        // Same as above, but overrides any returned from the Task Stage Info popup with dedicated MuRI Hub Settings
        var hubInfo = baseStageInfo as NewMuriHubTaskStageInfo;
        // The dataset is pinned to "default" with no trial JSON file, whatever either settings
        // source holds. The assessment switch, feedback duration, fixed stimulus duration,
        // feedback settings, button texts, fonts and ITI colour still come from StageInfo. The
        // tutorial mode, the second-phase switches, opacities and keyboard keep the config type's
        // defaults, though fixedPracticeTrials2 is set.
        return new NewDmccAxCpt.DmccAxCptTaskConfig
        {
            datasetId = "default",
            trialJsonFile = "",
            LoggingMeta = _loggingMeta,
            taskOnly = hubInfo.AxCptTaskOnly,
            enableTutorial = hubInfo.AxCptEnableTutorial,
            enablePractice = hubInfo.AxCptEnablePractice,
            enableRemedial = hubInfo.AxCptEnableRemedial,
            enableAssessment = StageInfo.EnableAssessment,
            TimingConfig = new NewDmccAxCpt.DmccAxCptTimingConfig
            {
                cueDuration = (float)hubInfo.AxCptCueDuration,
                delayDuration = (float)hubInfo.AxCptDelayDuration,
                borderDuration = (float)hubInfo.AxCptBorderDuration,
                probeDuration = (float)hubInfo.AxCptProbeDuration,
                feedbackDuration = (float)StageInfo.FeedbackDuration,
                itiDuration = (float)hubInfo.AxCptITIDuration,
                response1Timeout = (float)hubInfo.Response1TimeoutTime,
                response2Timeout = (float)hubInfo.Response2TimeoutTime,
                fixedStimDuration = StageInfo.FixedStimDuration
            },
            feedbackSettings = StageInfo.FeedbackSettings,
            leftButtonText = StageInfo.LeftButtonText,
            rightButtonText = StageInfo.RightButtonText,
            fontSize = StageInfo.FontSize,
            fontName = StageInfo.FontName,
            fontStyle = StageInfo.FontStyle,
            itiColor = StageInfo.ITIColor,
            fixedTrials = hubInfo.AxCptTrials,
            fixedPracticeTrials = hubInfo.AxCptPracticeTrials,
            fixedPracticeTrials2 = hubInfo.AxCptPracticeTrials2
        };
    }

    /// <summary>
    /// Overwrites _loggingMeta with both serialized inputs; both config builders above read that
    /// field.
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
    /// Placed last in the class, but declaration order has no effect on when it is called; each
    /// call returns a new DmccAxCptTaskController.
    /// </summary>
    protected override JALVOTIA.Core.ICoreTaskController CreateController()
    {
        return new DmccAxCptTaskController();
    }
}
