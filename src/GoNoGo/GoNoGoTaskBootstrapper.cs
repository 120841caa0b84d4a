/*
 * Turns a GoNoGo stage's settings into a configured task controller. InitializeAlgorithm casts and
 * stores the stage info. CreateController then reads that stage info to choose the controller type
 * and to build the task config, adding the dataset asset set from the view elements.
 * InitializeAlgorithm must therefore run before CreateController; otherwise stageInfo is still
 * null when the config is built.
 */
using GoNoGo;
using Stimuli;
using TaskPattern;

/// <summary>
/// Bootstraps a GoNoGo stage: builds the task config from the stage's settings and the dataset
/// asset set of the panel's view elements, and runs the GoNoGo controller on those elements.
/// </summary>
public class GoNoGoTaskBootstrapper : GeneralTaskBootstrapper
{
    /// <summary>
    /// Set only by InitializeAlgorithm. It is the single source for both the controller choice and
    /// every config value.
    /// </summary>
    protected GoNoGoTaskStageInfo stageInfo;

    /// <summary>
    /// Holds the config built most recently. It is replaced each time CreateTaskConfig runs.
    /// </summary>
    protected GoNoGoTaskConfig taskConfig;

    /// <summary>
    /// The cast is repeated on every access and throws InvalidCastException when cvq holds a
    /// different view-elements type.
    /// </summary>
    protected GoNoGoTaskControllerViewElements ViewElements => (GoNoGoTaskControllerViewElements)cvq;

    protected override void InitializeAlgorithm()
    {
        // The cast throws InvalidCastException if the stage info is not a GoNoGoTaskStageInfo,
        // which stops the bootstrap before any config is built.
        stageInfo = (GoNoGoTaskStageInfo)cvr;
    }

    /// <summary>
    /// Copies the stage settings straight into a new config and narrows the nav duration, interval
    /// and first-offset values to float. Only the builder config also receives the assessment info
    /// and script context.
    /// </summary>
    protected GoNoGoTaskConfig CreateTaskConfig()
    {
        // The difficulty algorithms are initialized by the dataset that polls them, the scan
        // algorithm by the task builder's algorithm config.
        taskConfig = new GoNoGoTaskConfig
        {
            BuilderConfig = new GoNoGoTaskBuilderConfig(stageInfo, assessmentInfo, scriptContext),
            DatasetId = stageInfo.DatasetId,
            DatasetSourceAssetSet = ViewElements.datasetSourceAssetSet,
            TaskParameters = stageInfo.TaskParameters,
            Algorithm = stageInfo.Algorithm,
            ItemSelector = stageInfo.ItemSelector,
            ResponseWindowAlgorithm = stageInfo.ResponseWindowAlgorithm,
            NumLanesAlgorithm = stageInfo.NumLanesAlgorithm,
            NumDirsAlgorithm = stageInfo.NumDirsAlgorithm,
            NavResponseDurationAlgorithm = stageInfo.NavResponseDurationAlgorithm,
            NavIntervalAlgorithm = stageInfo.NavIntervalAlgorithm,
            DiscriminabilityDifficultyAlgorithm = stageInfo.DiscriminabilityDifficultyAlgorithm,
            DiscriminabilityDifficultyConfig = stageInfo.DiscriminabilityDifficultyConfig,
            RandomizeNumDirs = stageInfo.RandomizeNumDirs,
            MinNavResponseDuration = (float)stageInfo.MinNavResponseDuration,
            MaxNavResponseDuration = (float)stageInfo.MaxNavResponseDuration,
            MinNavInterval = (float)stageInfo.MinNavInterval,
            MaxNavInterval = (float)stageInfo.MaxNavInterval,
            FirstNavTimeOffset = (float)stageInfo.FirstNavTimeOffset,
            AllowOppositeNavDirections = stageInfo.AllowOppositeNavDirections,
            AllowMultipleUpDown = stageInfo.AllowMultipleUpDown,
            ShowPerStimuliTimerBar = stageInfo.ShowPerStimuliTimerBar,
            HideNavButtons = stageInfo.HideNavButtons,
            NavButtonLayout = stageInfo.NavButtonLayout,
            NavInputMethod = stageInfo.NavInputMethod,
            TerminationRulesCollectible = stageInfo.TerminationRulesGeneral,
            TerminationRulesNav = stageInfo.TerminationRulesNav,
            SessionTimedTaskProperties = stageInfo.SessionTimedTaskProperties,
            ShowSessionDebugInfo = stageInfo.ShowSessionDebugInfo,
            EnablePractice = stageInfo.EnablePractice,
            EnableRemedial = stageInfo.EnableRemedial,
            PracticeErrorsForRemedial = stageInfo.PracticeErrorsForRemedial,
            UseTutorial = stageInfo.UseTutorial,
            FeedbackDuration = stageInfo.FeedbackDuration,
            FeedbackSettings = stageInfo.FeedbackSettings,
        };
        return taskConfig;
    }

    /// <summary>
    /// The simple reaction time variant (SimpleRTTaskParameters) runs on its own controller.
    /// </summary>
    protected override ITaskController CreateController()
    {
        // A null or any other TaskParameters type fails the pattern test and gets the full
        // GoNoGoTaskController.
        GoNoGoTaskController controller = stageInfo.TaskParameters is SimpleRTTaskParameters ? new GoNoGoSimpleRTTaskController() : new GoNoGoTaskController();
        // The config is built here, so each controller gets a fresh config object that is also
        // kept in taskConfig.
        return controller.Configure(new GoNoGoTaskControllerConfig
        {
            viewElements = ViewElements,
            taskConfig = CreateTaskConfig()
        });
    }
}
