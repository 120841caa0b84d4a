/*
 * Builds the cued task switching controller and its configuration from the battery stage settings.
 * In both modes the config carries three sets of tutorial, practice and remedial switches, three
 * practice trial sets and a feedback duration. A hub-managed stage is read from the
 * CuedTaskSwitching-prefixed members of the shared hub stage info. Otherwise the task's own stage
 * info is used, and only that branch supplies button opacities and keyboard input. SetLoggingMeta
 * stores the serialized stage and scripting context in _loggingMeta, which both builders copy when
 * they are called.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.Scripting;
using Stimuli;
using JALVOTIA;
using JALVOTIA.Core;
using DmccCuedTaskSwitching;

/// <summary>
/// Interface for handling the general presentation of the Cued Task Switching
/// </summary>
public class DmccCuedTaskSwitchingTaskModePanel : MuriTaskModePanel
{
    protected override ICoreTaskController CreateController()
    {
        return new DmccCuedTaskSwitchingTaskController();
    }

    /// <summary>
    /// Because of the as cast, this is null when baseStageInfo is another type, and the config
    /// builder then throws on its first read.
    /// </summary>
    protected DmccCuedTaskSwitchingTaskStageInfo StageInfo
    {
        get
        {
            return baseStageInfo as DmccCuedTaskSwitchingTaskStageInfo;
        }
    }

    protected override ICoreTaskConfig CreateTaskConfig()
    {
        if (IsHubManaged())
        {
            return CreateHubManagedTaskConfig();
        }

        // All six durations are narrowed from double to float, so a value such as 0.3 s becomes
        // the nearest float, about 0.30000001.
        return new DmccCuedTaskSwitchingTaskConfig
        {
            LoggingMeta = _loggingMeta,
            taskOnly = StageInfo.TaskOnly,
            enableTutorial = StageInfo.EnableTutorial,
            enablePractice = StageInfo.EnablePractice,
            enableRemedial = StageInfo.EnableRemedial,
            enableTutorial2 = StageInfo.EnableTutorial2,
            enablePractice2 = StageInfo.EnablePractice2,
            enableRemedial2 = StageInfo.EnableRemedial2,
            enableTutorial3 = StageInfo.EnableTutorial3,
            enablePractice3 = StageInfo.EnablePractice3,
            enableRemedial3 = StageInfo.EnableRemedial3,
            TimingConfig = new DmccCuedTaskSwitchingTimingConfig
            {
                cueDuration = (float)StageInfo.CueDuration,
                delayDuration = (float)StageInfo.DelayDuration,
                probeDuration = (float)StageInfo.ProbeDuration,
                feedbackDuration = (float)StageInfo.FeedbackDuration,
                itiDuration = (float)StageInfo.ITIDuration,
                trialTimeoutTime = (float)StageInfo.CuedTrialTimeoutTime
            },
            fixedTrials = StageInfo.Trials,
            fixedPracticeTrials = StageInfo.PracticeTrials,
            fixedPracticeTrials2 = StageInfo.PracticeTrials2,
            fixedPracticeTrials3 = StageInfo.PracticeTrials3,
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
    /// All nine phase switches and the three practice sets are copied from the hub. Opacities and
    /// keyboard input are not, so they keep the config type's defaults. Unlike the other timings,
    /// the trial timeout comes from CuedTrialTimeoutTime, which lacks the CuedTaskSwitching prefix
    /// and is the same member name the standalone branch reads.
    /// </summary>
    protected override ICoreTaskConfig CreateHubManagedTaskConfig()
    {
        // A stage info of any other type makes this null, and the first member read below throws.
        MuriHubTaskStageInfo stageInfo = baseStageInfo as MuriHubTaskStageInfo;
        return new DmccCuedTaskSwitchingTaskConfig
        {
            LoggingMeta = _loggingMeta,
            taskOnly = stageInfo.CuedTaskSwitchingTaskOnly,
            enableTutorial = stageInfo.CuedTaskSwitchingEnableTutorial,
            enablePractice = stageInfo.CuedTaskSwitchingEnablePractice,
            enableRemedial = stageInfo.CuedTaskSwitchingEnableRemedial,
            enableTutorial2 = stageInfo.CuedTaskSwitchingEnableTutorial2,
            enablePractice2 = stageInfo.CuedTaskSwitchingEnablePractice2,
            enableRemedial2 = stageInfo.CuedTaskSwitchingEnableRemedial2,
            enableTutorial3 = stageInfo.CuedTaskSwitchingEnableTutorial3,
            enablePractice3 = stageInfo.CuedTaskSwitchingEnablePractice3,
            enableRemedial3 = stageInfo.CuedTaskSwitchingEnableRemedial3,
            TimingConfig = new DmccCuedTaskSwitchingTimingConfig
            {
                cueDuration = (float)stageInfo.CuedTaskSwitchingCueDuration,
                delayDuration = (float)stageInfo.CuedTaskSwitchingDelayDuration,
                probeDuration = (float)stageInfo.CuedTaskSwitchingProbeDuration,
                feedbackDuration = (float)stageInfo.CuedTaskSwitchingFeedbackDuration,
                itiDuration = (float)stageInfo.CuedTaskSwitchingITIDuration,
                trialTimeoutTime = (float)stageInfo.CuedTrialTimeoutTime
            },
            fixedTrials = stageInfo.CuedTaskSwitchingTrials,
            fixedPracticeTrials = stageInfo.CuedTaskSwitchingPracticeTrials,
            fixedPracticeTrials2 = stageInfo.CuedTaskSwitchingPracticeTrials2,
            fixedPracticeTrials3 = stageInfo.CuedTaskSwitchingPracticeTrials3,
            datasetId = stageInfo.CuedTaskSwitchingDatasetId,
            trialJsonFile = stageInfo.CuedTaskSwitchingTrialJsonFile,
        };
    }

    /// <summary>
    /// The parameter hides the inherited baseStageInfo, so the argument is serialized, not the
    /// member.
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
    /// Goes straight to OnConfirmedQuit without asking for confirmation.
    /// </summary>
    public void TappedQuit()
    {
        OnConfirmedQuit();
    }
}
