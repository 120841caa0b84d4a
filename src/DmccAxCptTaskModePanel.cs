/*
 * Builds the AX-CPT controller and its configuration from the battery stage settings. A
 * hub-managed stage is read from the AxCpt-prefixed members of the shared hub stage info, with the
 * dataset and trial file fixed in code. Otherwise the task's own stage info supplies every
 * setting, including two sets of tutorial, practice and remedial switches, fonts, button texts and
 * keyboard input. SetLoggingMeta fills _loggingMeta, and both builders copy it as it stands when
 * they are called.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.Scripting;
using Stimuli;
using JALVOTIA;
using JALVOTIA.Core;
using DmccAxCpt;

/// <summary>
///	Interface for handling the general presentation of the AX-CPT
/// </summary>
public class DmccAxCptTaskModePanel : MuriTaskModePanel
{
    protected override ICoreTaskController CreateController()
    {
        return new DmccAxCptTaskController();
    }

    /// <summary>
    /// The as cast gives null for any other stage info type, after which each read in
    /// CreateTaskConfig throws.
    /// </summary>
    protected DmccAxCptTaskStageInfo StageInfo
    {
        get
        {
            return baseStageInfo as DmccAxCptTaskStageInfo;
        }
    }

    protected override ICoreTaskConfig CreateTaskConfig()
    {
        if (IsHubManaged())
        {
            return CreateHubManagedTaskConfig();
        }

        // The seven durations are narrowed from double to float, and fixedStimDuration is the one
        // timing member copied without a cast. PracticeTrials and PracticeTrials2 feed separate
        // fixed trial sets.
        return new DmccAxCptTaskConfig
        {
            datasetId = StageInfo.DatasetId,
            trialJsonFile = StageInfo.TrialJsonFile,
            LoggingMeta = _loggingMeta,
            taskOnly = StageInfo.TaskOnly,
            enableTutorial = StageInfo.EnableTutorial,
            enablePractice = StageInfo.EnablePractice,
            enableRemedial = StageInfo.EnableRemedial,
            enableTutorial2 = StageInfo.EnableTutorial2,
            enablePractice2 = StageInfo.EnablePractice2,
            enableRemedial2 = StageInfo.EnableRemedial2,
            TimingConfig = new DmccAxCptTimingConfig
            {
                cueDuration = (float)StageInfo.CueDuration,
                delayDuration = (float)StageInfo.DelayDuration,
                borderDuration = (float)StageInfo.BorderDuration,
                probeDuration = (float)StageInfo.ProbeDuration,
                itiDuration = (float)StageInfo.ITIDuration,
                response1Timeout = (float)StageInfo.Response1TimeoutTime,
                response2Timeout = (float)StageInfo.Response2TimeoutTime,
                fixedStimDuration = StageInfo.FixedStimDuration,
            },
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
            KeyboardConfig = new NewGeneralTaskResponseKeyboardInputConfig
            {
                keyboardInputObject = new NewGeneralTaskResponseKeyboardInput
                {
                    keysEnabled = StageInfo.UsingKeyboardInputs,
                    keyString = StageInfo.KeyboardInputs,
                },
                keyLabelsEnabled = StageInfo.UsingKeyboardTextLabels
            },
        };
    }

    /// <summary>
    /// Only the first tutorial, practice and remedial switches are set, and fixedStimDuration is
    /// left out. Those members keep the config type's defaults, as do fonts, button texts,
    /// opacities and keyboard input, although PracticeTrials2 is still passed. The dataset is fixed
    /// to "default" and the trial file to an empty string rather than read from the hub. The two
    /// response timeouts come from the hub's unprefixed members.
    /// </summary>
    protected override ICoreTaskConfig CreateHubManagedTaskConfig()
    {
        MuriHubTaskStageInfo stageInfo = baseStageInfo as MuriHubTaskStageInfo;

        return new DmccAxCptTaskConfig
        {
            datasetId = "default",
            trialJsonFile = "",
            LoggingMeta = _loggingMeta,
            taskOnly = stageInfo.AxCptTaskOnly,
            enableTutorial = stageInfo.AxCptEnableTutorial,
            enablePractice = stageInfo.AxCptEnablePractice,
            enableRemedial = stageInfo.AxCptEnableRemedial,
            TimingConfig = new DmccAxCptTimingConfig
            {
                cueDuration = (float)stageInfo.AxCptCueDuration,
                delayDuration = (float)stageInfo.AxCptDelayDuration,
                borderDuration = (float)stageInfo.AxCptBorderDuration,
                probeDuration = (float)stageInfo.AxCptProbeDuration,
                itiDuration = (float)stageInfo.AxCptITIDuration,
                response1Timeout = (float)stageInfo.Response1TimeoutTime,
                response2Timeout = (float)stageInfo.Response2TimeoutTime,
            },
            fixedTrials = stageInfo.AxCptTrials,
            fixedPracticeTrials = stageInfo.AxCptPracticeTrials,
            fixedPracticeTrials2 = stageInfo.AxCptPracticeTrials2,
        };
    }

    /// <summary>
    /// The parameter hides the inherited baseStageInfo, so the serialized stage is the one passed
    /// in.
    /// </summary>
    protected override void SetLoggingMeta(GeneralBatteryStageInfo baseStageInfo, GlobalRuntimeContext scriptContext) //Initialize logging
    {
        _loggingMeta = new PartLoggingMeta()
        {
            serializedBatteryStageInfo = baseStageInfo.Serialize(),
            serializedScriptingContext = scriptContext.Serialize()
        };
    }

    /// <summary>
    /// Calls OnConfirmedQuit directly; no confirmation is asked here.
    /// </summary>
    public void TappedQuit()
    {
        OnConfirmedQuit();
    }
}
