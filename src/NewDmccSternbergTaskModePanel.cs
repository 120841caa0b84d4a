/*
 * Supplies a MuriTaskModePanel with a DmccSternberg controller and a config that times two list
 * displays, a delay, a probe and an ITI, with one trial timeout over them. The stand-alone path
 * copies StageInfo. The hub path reads only the hub's Sternberg settings and sets the dataset to
 * "default" with an empty trial JSON. Both paths copy the _loggingMeta set by SetLoggingMeta.
 */
using Stimuli;
using UnityEngine;

public class NewDmccSternbergTaskModePanel : NewMuri.MuriTaskModePanel
{
    /// <summary>
    /// Returns a new DmccSternbergTaskController on each call.
    /// </summary>
    protected override JALVOTIA.Core.ICoreTaskController CreateController()
    {
        return new NewDmccSternberg.DmccSternbergTaskController();
    }
    /// <summary>
    /// No fallback here: if baseStageInfo is another type this is null. Only the stand-alone branch
    /// reads it, so only that branch depends on the cast succeeding.
    /// </summary>
    protected NewDmccSternbergTaskStageInfo StageInfo => baseStageInfo as NewDmccSternbergTaskStageInfo;

    protected override JALVOTIA.Core.ICoreTaskConfig CreateTaskConfig()
    {
        // Returns early for hub-managed stages, which therefore never touch StageInfo.
        if (IsHubManaged()) return CreateHubManagedTaskConfig();

        // Only TrialTimeoutTime is cast to float; the other durations are copied as they are. No
        // assessment flag, tutorial mode or feedback settings are set on this path, so those keep
        // the config type's defaults.
        return new NewDmccSternberg.DmccSternbergTaskConfig
        {
            LoggingMeta = _loggingMeta,
            taskOnly = StageInfo.TaskOnly,
            enableTutorial = StageInfo.EnableTutorial,
            enablePractice = StageInfo.EnablePractice,
            enableRemedial = StageInfo.EnableRemedial,
            TimingConfig = new NewDmccSternberg.DmccSternbergTimingConfig
            {
                list1Duration = StageInfo.List1Duration,
                list2Duration = StageInfo.List2Duration,
                delay = StageInfo.DelayDuration,
                probeDuration = StageInfo.ProbeDuration,
                iti = StageInfo.ITIDuration,
                trialTimeoutTime = (float)StageInfo.TrialTimeoutTime
            },
            enabledResponseButtonOpacity = StageInfo.EnabledResponseButtonOpacity,
            disabledResponseButtonOpacity = StageInfo.DisabledResponseButtonOpacity,
            KeyboardConfig = new JALVOTIA.Core.GeneralTaskResponseKeyboardInputConfig
            {
                keyboardInputsEnabled = StageInfo.UsingKeyboardInputs,
                keyListString = StageInfo.KeyboardInputs,
                keyLabelsEnabled = StageInfo.UsingKeyboardTextLabels
            },
            fixedTrials = StageInfo.Trials,
            fixedPracticeTrials = StageInfo.PracticeTrials,
            datasetId = StageInfo.DatasetId,
            trialJsonFile = StageInfo.TrialJsonFile
        };
    }

    protected override JALVOTIA.Core.ICoreTaskConfig CreateHubManagedTaskConfig()
    {
        // Same as above, but overrides any returned from the Task Stage Info popup with dedicated MuRI Hub Settings
        var hubInfo = baseStageInfo as NewMuriHubTaskStageInfo;
        // hubInfo is null if baseStageInfo is not a NewMuriHubTaskStageInfo, and the first hub
        // read would then throw. The opacities and keyboard config are not set, so they keep their
        // defaults, and the timeout is read from TrialTimeoutTime, which has no Sternberg prefix.
        return new NewDmccSternberg.DmccSternbergTaskConfig
        {
            LoggingMeta = _loggingMeta,
            taskOnly = hubInfo.SternbergTaskOnly,
            enableTutorial = hubInfo.SternbergEnableTutorial,
            enablePractice = hubInfo.SternbergEnablePractice,
            enableRemedial = hubInfo.SternbergEnableRemedial,
            TimingConfig = new NewDmccSternberg.DmccSternbergTimingConfig
            {
                list1Duration = hubInfo.SternbergList1Duration,
                list2Duration = hubInfo.SternbergList2Duration,
                delay = hubInfo.SternbergDelayDuration,
                probeDuration = hubInfo.SternbergProbeDuration,
                iti = hubInfo.SternbergITIDuration,
                trialTimeoutTime = (float)hubInfo.TrialTimeoutTime
            },
            fixedTrials = hubInfo.SternbergTrials,
            fixedPracticeTrials = hubInfo.SternbergPracticeTrials,
            datasetId = "default",
            trialJsonFile = ""
        };
    }

    /// <summary>
    /// Overwrites _loggingMeta with both serialized inputs; both config builders read it
    /// afterwards.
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
}
