/*
 * Turns a PolyRules stage's settings into a PolyRulesTaskConfig and passes it to a newly
 * configured PolyRulesTaskController, together with view elements cast from cvq.
 * InitializeAlgorithm stores the stage settings in stageInfo, and CreateTaskConfig reads that
 * field later, so InitializeAlgorithm has to run before CreateController.
 */
using PolyRules;
using Stimuli;
using TaskPattern;

/// <summary>
/// Bootstraps a PolyRules stage: builds the task config from the stage's settings and runs the
/// PolyRules controller on the panel's view elements.
/// </summary>
public class PolyRulesTaskBootstrapper : GeneralTaskBootstrapper
{
    protected PolyRulesTaskStageInfo stageInfo;

    protected override void InitializeAlgorithm()
    {
        // The cast throws InvalidCastException unless cvr is a PolyRulesTaskStageInfo.
        stageInfo = (PolyRulesTaskStageInfo)cvr;
    }

    protected PolyRulesTaskConfig CreateTaskConfig()
    {
        // Reading stageInfo here throws NullReferenceException if InitializeAlgorithm has not set
        // it yet. The two timing values are narrowed from double to float.
        return new PolyRulesTaskConfig
        {
            BuilderConfig = new PolyRulesTaskBuilderConfig { StageInfo = stageInfo, ScriptContext = scriptContext },
            TimingConfig = new PolyRulesTaskTimingConfig
            {
                trialTimeoutTime = (float)stageInfo.TrialTimeoutTime,
                stimDisplayTime = (float)stageInfo.StimDisplayTime
            },
            TrialGenerationProps = stageInfo.TrialGenerationProps,
            MinTrialsBetweenSwaps = stageInfo.MinTrialsBetweenSwaps,
            MaxTrialsBetweenSwaps = stageInfo.MaxTrialsBetweenSwaps,
            SwapCurveRadius = stageInfo.SwapCurveRadius,
            SwapDuration = stageInfo.SwapDuration,
            AccuracyScoringAlpha = stageInfo.AccuracyScoringAlpha,
            TerminationRules = stageInfo.TerminationRules,
            SessionTimedTaskProperties = stageInfo.SessionTimedTaskProperties,
            ShowSessionDebugInfo = stageInfo.ShowSessionDebugInfo,
            UseTutorial = stageInfo.UseTutorial
        };
    }

    protected override ITaskController CreateController()
    {
        return new PolyRulesTaskController().Configure(new PolyRulesTaskControllerConfig
        {
            viewElements = (PolyRulesTaskControllerViewElements)cvq,
            taskConfig = CreateTaskConfig()
        });
    }
}
