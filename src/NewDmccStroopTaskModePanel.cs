/*
 * Supplies a MuriTaskModePanel with a DmccStroop controller and config. The stand-alone path
 * copies StageInfo, including layout, key-label, trial-count, selector-algorithm and
 * time-constraint settings. The hub path builds a smaller config from the hub's Stroop settings
 * alone. Both paths copy the _loggingMeta that SetLoggingMeta builds from the serialized stage
 * info and scripting context.
 */
using RALNOFEN.UI.Text;
using RALNOFEN.Localization;
using Stimuli;
using UnityEngine;
using NewDmccStroop;

public class NewDmccStroopTaskModePanel : NewMuri.MuriTaskModePanel
{   
    protected override JALVOTIA.Core.ICoreTaskController CreateController()
    {
        // Creates a new DmccStroopTaskController on every call.
        return new DmccStroopTaskController();
    }
    /// <summary>
    /// No fallback: this is null when baseStageInfo is another type, and the stand-alone branch
    /// would throw on its first read, while the hub branch never reads it.
    /// </summary>
    protected Stimuli.NewDmccStroopTaskStageInfo StageInfo => baseStageInfo as Stimuli.NewDmccStroopTaskStageInfo;

    protected override JALVOTIA.Core.ICoreTaskConfig CreateTaskConfig()
    {
        // Hub-managed stages return here, before any StageInfo read.
        if (IsHubManaged()) return CreateHubManagedTaskConfig();

        // All four durations, including blankDuration, are cast to float. No keyboard config,
        // opacities, assessment flag or feedback settings are set on this path, so those keep the
        // config type's defaults. UseTrialCount and TrialCount are passed side by side with the
        // fixed trial lists.
        return new NewDmccStroop.DmccStroopTaskConfig
        {   
            datasetId = StageInfo.DatasetId,
            trialJsonFile = StageInfo.TrialJsonFile,
            LoggingMeta = _loggingMeta,
            taskOnly = StageInfo.TaskOnly,
            enableTutorial = StageInfo.EnableTutorial,
            enablePractice = StageInfo.EnablePractice,
            enableRemedial = StageInfo.EnableRemedial,
            TimingConfig = new NewDmccStroop.DmccStroopTimingConfig
            {
                stimulusDuration = (float)StageInfo.StimulusDuration,
                iti = (float)StageInfo.ITIDuration,
                trialTimeoutTime = (float)StageInfo.TrialTimeoutTime,
                blankDuration = (float)StageInfo.BlankDuration,
            },
            fixedTrials = StageInfo.Trials,
            fixedPracticeTrials = StageInfo.PracticeTrials,
            isLinearLayout = StageInfo.UseLinearLayout,
            showKeyLabels = StageInfo.ShowKeyLabels,
            UseTrialCount = StageInfo.UseTrialCount,
            TrialCount = StageInfo.TrialCount,
            SelectorAlgorithm = StageInfo.Algorithm,
            TimeConstraint = StageInfo.TimeConstraint
        };
    }

    /// <summary>
    /// hubInfo comes from an as-cast, so for any other baseStageInfo type it is null and the first
    /// hub read throws.
    /// </summary>
    protected override JALVOTIA.Core.ICoreTaskConfig CreateHubManagedTaskConfig()
    {
        // Same as above, but overrides any returned from the Task Stage Info popup with dedicated MuRI Hub Settings
        var hubInfo = baseStageInfo as NewMuriHubTaskStageInfo;
        // This path reads only the hub object, never StageInfo; the dataset is "default". trialJsonFile,
        // blankDuration, the layout and key-label flags, trial count, algorithm and time
        // constraint are not set and keep the config type's defaults.
        return new NewDmccStroop.DmccStroopTaskConfig
        {
            LoggingMeta = _loggingMeta,
            taskOnly = hubInfo.StroopTaskOnly,
            enableTutorial = hubInfo.StroopEnableTutorial,
            enablePractice = hubInfo.StroopEnablePractice,
            enableRemedial = hubInfo.StroopEnableRemedial,
            TimingConfig = new NewDmccStroop.DmccStroopTimingConfig
            {
                stimulusDuration = (float)hubInfo.StroopStimulusDuration,
                iti = (float)hubInfo.StroopITIDuration,
                trialTimeoutTime = (float)hubInfo.StroopTrialTimeoutTime
            },
            fixedTrials = hubInfo.StroopTrials,
            fixedPracticeTrials = hubInfo.StroopPracticeTrials,
            datasetId = "default"
        };
    }

    /// <summary>
    /// Replaces _loggingMeta on each call; both config builders copy it, so it must be set first.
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
