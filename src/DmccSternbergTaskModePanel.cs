/*
 * Builds the Sternberg controller and its configuration from the battery stage settings, with
 * timings for two list displays, a delay, a probe and the inter-trial interval. A hub-managed
 * stage is read from the Sternberg-prefixed members of the shared hub stage info, with the dataset
 * and trial file fixed in code. Otherwise the task's own stage info supplies every setting,
 * including opacities and keyboard input. Both builders copy _loggingMeta as SetLoggingMeta last
 * stored it.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.Scripting;
using Stimuli;
using JALVOTIA;
using JALVOTIA.Core;
using DmccSternberg;

/// <summary>
///	Interface for handling the general presentation of the Sternberg
/// </summary>
public class DmccSternbergTaskModePanel : MuriTaskModePanel
{
    protected override ICoreTaskController CreateController()
    {
        return new DmccSternbergTaskController();
    }

    /// <summary>
    /// Null when baseStageInfo is not this type, because of the as cast.
    /// </summary>
    protected DmccSternbergTaskStageInfo StageInfo
    {
        get
        {
            return baseStageInfo as DmccSternbergTaskStageInfo;
        }
    }

    /// <summary>
    /// The hub branch is checked first, and the standalone settings below are read only when
    /// IsHubManaged returns false.
    /// </summary>
    protected override ICoreTaskConfig CreateTaskConfig()
    {
        if (IsHubManaged())
        {
            return CreateHubManagedTaskConfig();
        }

        // Durations are narrowed from double to float, and the stage's DelayDuration and
        // ITIDuration go into the members named delay and iti.
        return new DmccSternbergTaskConfig
        {
            LoggingMeta = _loggingMeta,
            taskOnly = StageInfo.TaskOnly,
            enableTutorial = StageInfo.EnableTutorial,
            enablePractice = StageInfo.EnablePractice,
            enableRemedial = StageInfo.EnableRemedial,
            TimingConfig = new DmccSternbergTimingConfig
            {
                list1Duration = (float)StageInfo.List1Duration,
                list2Duration = (float)StageInfo.List2Duration,
                delay = (float)StageInfo.DelayDuration,
                probeDuration = (float)StageInfo.ProbeDuration,
                iti = (float)StageInfo.ITIDuration,
                trialTimeoutTime = (float)StageInfo.TrialTimeoutTime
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
    /// Opacities and keyboard input are not set here and keep the config type's defaults. The
    /// dataset is fixed to "default" and the trial file to an empty string. The trial timeout is
    /// the hub's unprefixed TrialTimeoutTime, the same member the Back 2 hub config reads, so one
    /// value serves both tasks.
    /// </summary>
    protected override ICoreTaskConfig CreateHubManagedTaskConfig()
    {
        MuriHubTaskStageInfo stageInfo = baseStageInfo as MuriHubTaskStageInfo;

        return new DmccSternbergTaskConfig
        {
            LoggingMeta = _loggingMeta,
            taskOnly = stageInfo.SternbergTaskOnly,
            enableTutorial = stageInfo.SternbergEnableTutorial,
            enablePractice = stageInfo.SternbergEnablePractice,
            enableRemedial = stageInfo.SternbergEnableRemedial,
            TimingConfig = new DmccSternbergTimingConfig
            {
                list1Duration = (float)stageInfo.SternbergList1Duration,
                list2Duration = (float)stageInfo.SternbergList2Duration,
                delay = (float)stageInfo.SternbergDelayDuration,
                probeDuration = (float)stageInfo.SternbergProbeDuration,
                iti = (float)stageInfo.SternbergITIDuration,
                trialTimeoutTime = (float)stageInfo.TrialTimeoutTime
            },
            fixedTrials = stageInfo.SternbergTrials,
            fixedPracticeTrials = stageInfo.SternbergPracticeTrials,
            datasetId = "default",
            trialJsonFile = "",
        };
    }

    /// <summary>
    /// Inside this method baseStageInfo is the parameter, which hides the inherited member.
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
    /// Calls OnConfirmedQuit directly, with no prompt of its own.
    /// </summary>
    public void TappedQuit()
    {
        OnConfirmedQuit();
    }
}
