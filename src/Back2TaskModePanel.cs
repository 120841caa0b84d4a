/*
 * Builds the Back 2 task's controller and its configuration from the battery stage settings. When
 * the stage is hub managed, the config comes from the Back2-prefixed members of the shared hub
 * stage info. Otherwise it comes from the task's own stage info, which also supplies button
 * opacities and keyboard input. SetLoggingMeta stores serialized copies of the stage and scripting
 * context in _loggingMeta, and both config builders copy that field as it stands when they run.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.Scripting;
using Stimuli;
using JALVOTIA;
using JALVOTIA.Core;
using Back2;

/// <summary>
///	Interface for handling the general presentation of the Back 2
/// </summary>
public class Back2TaskModePanel : MuriTaskModePanel
{
    protected override ICoreTaskController CreateController()
    {
        return new Back2TaskController();
    }

    /// <summary>
    /// Uses an as cast, so this is null when the stage info is of another type, and every StageInfo
    /// read in CreateTaskConfig then throws.
    /// </summary>
    protected Back2TaskStageInfo StageInfo
    {
        get
        {
            return baseStageInfo as Back2TaskStageInfo;
        }
    }

    protected override ICoreTaskConfig CreateTaskConfig()
    {
        if (IsHubManaged())
        {
            return CreateHubManagedTaskConfig();
        }

        // Durations arrive as doubles and are narrowed to float, so 0.1 s, for example, is stored
        // as the nearest float, about 0.1000000015.
        return new Back2TaskConfig
        {
            LoggingMeta = _loggingMeta,
            taskOnly = StageInfo.TaskOnly,
            enableTutorial = StageInfo.EnableTutorial, 
            enablePractice = StageInfo.EnablePractice,
            enableRemedial = StageInfo.EnableRemedial,
            TimingConfig = new Back2TimingConfig()
            {
                itiDurationSec = (float)StageInfo.ITIDuration,
                stimDisplayTime = (float)StageInfo.StimulusDisplayTime,
                trialTimeoutTime = (float)StageInfo.TrialTimeoutTime,
                noResponseRequiredTimeoutTime = (float)StageInfo.NoResponseRequiredTimeoutTime
            },
            fixedTrials = StageInfo.Trials,
            fixedPracticeTrials = StageInfo.PracticeTrials,
            datasetId = StageInfo.DatasetId,
            trialJsonFile = StageInfo.TrialJsonFile,
            enabledResponseButtonOpacity = StageInfo.EnabledResponseButtonOpacity,
            disabledResponseButtonOpacity = StageInfo.DisabledResponseButtonOpacity,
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
    /// Opacities, keyboard input and any other config member not named here keep the config type's
    /// defaults. The timeouts come from the hub's unprefixed TrialTimeoutTime and
    /// NoResponseRequiredTimeoutTime, and the Sternberg hub config reads the same TrialTimeoutTime,
    /// so one value drives both tasks.
    /// </summary>
    protected override ICoreTaskConfig CreateHubManagedTaskConfig()
    {
        MuriHubTaskStageInfo stageInfo = baseStageInfo as MuriHubTaskStageInfo;
        return new Back2TaskConfig
        {
            LoggingMeta = _loggingMeta,
            taskOnly = stageInfo.Back2TaskOnly,
            enableTutorial = stageInfo.Back2EnableTutorial, 
            enablePractice = stageInfo.Back2EnablePractice,
            enableRemedial = stageInfo.Back2EnableRemedial,
            TimingConfig = new Back2TimingConfig()
            {
                itiDurationSec = (float)stageInfo.Back2ITIDuration,
                stimDisplayTime = (float)stageInfo.Back2StimulusDisplayTime,
                trialTimeoutTime = (float)stageInfo.TrialTimeoutTime,
                noResponseRequiredTimeoutTime = (float)stageInfo.NoResponseRequiredTimeoutTime
            },
            fixedTrials = stageInfo.Back2Trials,
            fixedPracticeTrials = stageInfo.Back2PracticeTrials,
            datasetId = stageInfo.Back2DatasetId,
            trialJsonFile = stageInfo.Back2TrialJsonFile,
        };
    }

    /// <summary>
    /// The baseStageInfo parameter hides the inherited member of the same name, so the stage that
    /// gets serialized is the argument.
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
    /// Quits at once through OnConfirmedQuit and asks for no confirmation itself.
    /// </summary>
    public void TappedQuit()
    {
        OnConfirmedQuit();
    }
}
