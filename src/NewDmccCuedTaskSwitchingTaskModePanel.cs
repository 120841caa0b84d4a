/*
 * Supplies a MuriTaskModePanel with a DmccCuedTaskSwitching controller and a config that holds
 * three numbered sets of tutorial, practice and remedial switches, each with its own practice
 * trial list. The stand-alone path copies all of these from StageInfo. The hub path takes the
 * switches, trial lists, dataset and most timing values from the hub's CuedTaskSwitching settings,
 * and the rest from StageInfo. StageInfo falls back to HubPartStageInfo when baseStageInfo is not
 * a NewDmccCuedTaskSwitchingTaskStageInfo, and both paths copy the _loggingMeta that
 * SetLoggingMeta fills.
 */
using Stimuli;
using UnityEngine;

public class NewDmccCuedTaskSwitchingTaskModePanel : NewMuri.MuriTaskModePanel
{
    /// <summary>
    /// Builds a new controller on every call; nothing here keeps it.
    /// </summary>
    protected override JALVOTIA.Core.ICoreTaskController CreateController()
    {
        return new NewDmccCuedTaskSwitching.DmccCuedTaskSwitchingTaskController();
    }
    /// <summary>
    /// The stage as a NewDmccCuedTaskSwitchingTaskStageInfo; under the hub, a default one of that
    /// type (HubPartStageInfo), whose settings the hub's own override.
    /// </summary>
    protected NewDmccCuedTaskSwitchingTaskStageInfo StageInfo => baseStageInfo as NewDmccCuedTaskSwitchingTaskStageInfo ?? HubPartStageInfo<NewDmccCuedTaskSwitchingTaskStageInfo>();

    protected override JALVOTIA.Core.ICoreTaskConfig CreateTaskConfig()
    {
        // Hub-managed stages branch off here, so nothing below runs for them.
        if (IsHubManaged()) return CreateHubManagedTaskConfig();

        // The nine phase switches and the four trial lists (fixedPracticeTrials, 2 and 3) are
        // copied one for one. Timing values pass through without any cast, unlike the AxCpt and
        // Stroop panels, and the key list comes from KeyboardInputs. This is the only path that
        // sets enableAssessment, the font settings and the keyboard config.
        return new NewDmccCuedTaskSwitching.DmccCuedTaskSwitchingTaskConfig
        {
            LoggingMeta = _loggingMeta,
            taskOnly = StageInfo.TaskOnly,
            enableAssessment = StageInfo.EnableAssessment,
            enableTutorial = StageInfo.EnableTutorial,
            enablePractice = StageInfo.EnablePractice,
            enableRemedial = StageInfo.EnableRemedial,
            enableTutorial2 = StageInfo.EnableTutorial2,
            enablePractice2 = StageInfo.EnablePractice2,
            enableRemedial2 = StageInfo.EnableRemedial2,
            enableTutorial3 = StageInfo.EnableTutorial3,
            enablePractice3 = StageInfo.EnablePractice3,
            enableRemedial3 = StageInfo.EnableRemedial3,
            enableNewTutorial = StageInfo.TutorialMode,
            TimingConfig = new NewDmccCuedTaskSwitching.DmccCuedTaskSwitchingTimingConfig
            {
                cueDuration = StageInfo.CueDuration,
                delayDuration = StageInfo.DelayDuration,
                probeDuration = StageInfo.ProbeDuration,
                feedbackDuration = StageInfo.FeedbackDuration,
                itiDuration = StageInfo.ITIDuration,
                responseTimeoutTime = StageInfo.ResponseTimeoutTime,
                fixedStimDuration = StageInfo.FixedStimDuration
            },
            feedbackSettings = StageInfo.FeedbackSettings,
            enabledResponseButtonOpacity = StageInfo.EnabledResponseButtonOpacity,
            disabledResponseButtonOpacity = StageInfo.DisabledResponseButtonOpacity,
            fontSize = StageInfo.FontSize,
            fontName = StageInfo.FontName,
            fontStyle = StageInfo.FontStyle,
            KeyboardConfig = new JALVOTIA.Core.GeneralTaskResponseKeyboardInputConfig
            {
                keyboardInputsEnabled = StageInfo.UsingKeyboardInputs,
                keyListString = StageInfo.KeyboardInputs,
                keyLabelsEnabled = StageInfo.UsingKeyboardTextLabels
            },
            fixedTrials = StageInfo.Trials,
            fixedPracticeTrials = StageInfo.PracticeTrials,
            fixedPracticeTrials2 = StageInfo.PracticeTrials2,
            fixedPracticeTrials3 = StageInfo.PracticeTrials3,
            datasetId = StageInfo.DatasetId,
            trialJsonFile = StageInfo.TrialJsonFile
        };
    }

    /// <summary>
    /// hubInfo comes from an as-cast, so for any other baseStageInfo type it is null and the first
    /// hub read throws. StageInfo here resolves through the HubPartStageInfo fallback whenever
    /// baseStageInfo is not a NewDmccCuedTaskSwitchingTaskStageInfo.
    /// </summary>
    protected override JALVOTIA.Core.ICoreTaskConfig CreateHubManagedTaskConfig()
    {
        // Same as above, but overrides any returned from the Task Stage Info popup with dedicated MuRI Hub Settings
        var hubInfo = baseStageInfo as NewMuriHubTaskStageInfo;
        // The hub supplies all nine phase switches, the cue, delay, probe, feedback and ITI
        // durations, all four trial lists, and the dataset and trial JSON; unlike the AxCpt and
        // Sternberg hub paths, the dataset is not fixed. The tutorial mode, response timeout,
        // fixed stimulus duration, feedback settings and opacities come from StageInfo.
        // enableAssessment, the fonts and the keyboard are not set, so they keep the config type's
        // defaults.
        return new NewDmccCuedTaskSwitching.DmccCuedTaskSwitchingTaskConfig
        {
            LoggingMeta = _loggingMeta,
            taskOnly = hubInfo.CuedTaskSwitchingTaskOnly,
            enableTutorial = hubInfo.CuedTaskSwitchingEnableTutorial,
            enablePractice = hubInfo.CuedTaskSwitchingEnablePractice,
            enableRemedial = hubInfo.CuedTaskSwitchingEnableRemedial,
            enableTutorial2 = hubInfo.CuedTaskSwitchingEnableTutorial2,
            enablePractice2 = hubInfo.CuedTaskSwitchingEnablePractice2,
            enableRemedial2 = hubInfo.CuedTaskSwitchingEnableRemedial2,
            enableTutorial3 = hubInfo.CuedTaskSwitchingEnableTutorial3,
            enablePractice3 = hubInfo.CuedTaskSwitchingEnablePractice3,
            enableRemedial3 = hubInfo.CuedTaskSwitchingEnableRemedial3,
            enableNewTutorial = StageInfo.TutorialMode,
            TimingConfig = new NewDmccCuedTaskSwitching.DmccCuedTaskSwitchingTimingConfig
            {
                cueDuration = hubInfo.CuedTaskSwitchingCueDuration,
                delayDuration = hubInfo.CuedTaskSwitchingDelayDuration,
                probeDuration = hubInfo.CuedTaskSwitchingProbeDuration,
                feedbackDuration = hubInfo.CuedTaskSwitchingFeedbackDuration,
                itiDuration = hubInfo.CuedTaskSwitchingITIDuration,
                responseTimeoutTime = StageInfo.ResponseTimeoutTime,
                fixedStimDuration = StageInfo.FixedStimDuration
            },
            feedbackSettings = StageInfo.FeedbackSettings,
            enabledResponseButtonOpacity = StageInfo.EnabledResponseButtonOpacity,
            disabledResponseButtonOpacity = StageInfo.DisabledResponseButtonOpacity,
            fixedTrials = hubInfo.CuedTaskSwitchingTrials,
            fixedPracticeTrials = hubInfo.CuedTaskSwitchingPracticeTrials,
            fixedPracticeTrials2 = hubInfo.CuedTaskSwitchingPracticeTrials2,
            fixedPracticeTrials3 = hubInfo.CuedTaskSwitchingPracticeTrials3,
            datasetId = hubInfo.CuedTaskSwitchingDatasetId,
            trialJsonFile = hubInfo.CuedTaskSwitchingTrialJsonFile
        };
    }

    /// <summary>
    /// Replaces _loggingMeta on each call; both config builders copy it, so it must be set before
    /// they run.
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
