using Stimuli;
using TaskPattern;
using UnityEngine;
using CoreSequence;
using CircularQueue;

namespace EFMatFluency
{
// All the task builders inherit from this: e.g. "EFMatFluencySplashTaskBuilder"
// This requires a bunch of properties and methods to be overridden to build the sequence with
// Unity Inspector config.
//
// You can think of task builders as the "driver" of a task. That is, the task builders
// create all the primary Modules, Models, Controllers, and Views - everything you need to
// do what's supposed to happen in the task.
//
// The full sequence includes a "Splash, Tutorial, Practice, Remedial, Assessment" tasks - all with
// their own behavior. To create these tasks, `EFMatFluencyTasks` iterates over builders to create each task.
public class EFMatFluencyBaseTaskBuilder : EFMatCongruency.EFMatCongruencyBaseTaskBuilder
{

//==========================================================
// MARK: - Protected Properties

protected EFMatFluencyTaskConfig _taskConfig => TaskConfig as EFMatFluencyTaskConfig;
/// <summary>
/// If TaskConfig isn't an EFMatFluencyTaskConfig, _taskConfig is null and this throws.
/// </summary>
protected EFMatFluencyTimingConfig _timingConfig => _taskConfig.TimingConfig as EFMatFluencyTimingConfig;
protected EFMatFluencyTaskControllerViewElements _viewElements => ViewElements as EFMatFluencyTaskControllerViewElements;
protected EFMatFluencyDataSource _dataSource => DataSource as EFMatFluencyDataSource;


//==========================================================
// MARK: - Task Pattern

// Override to configure Task Construction
protected override GeneralTaskBuilder BaseBuilder()
{
    var builder = base.BaseBuilder();
    // Every fluency stage uses the simple sequence algorithm. Subclasses supply its config with
    // their stimulus count.
    builder.SetAlgorithm(UseSimpleSequenceAlgorithm());
    builder.SetTaskViewConfig(UseTaskViewConfig());
    return builder;
}

// Override to configure Task Construction
protected override GeneralTask UseTask()
{
    return new EFMatFluencyTask();
}

// Override to configure Task Construction
protected override GeneralTaskView UseTaskView()
{
    return new EFMatFluencyTaskView();
}

protected virtual void ChangeTaskConfig()
{
}

// Override to configure Task Construction
protected virtual EFMatFluencyTaskViewConfig UseTaskViewConfig()
{
    // By default the timer shows. Practice turns it off and assessment takes it from the task
    // config.
    return new EFMatFluencyTaskViewConfig
    {
        showTimer = true,
        assessmentTimer = _timingConfig.assessmentTimer
    };
}

// Override to configure Task Construction
protected override ITaskViewElements UseTaskViewElements()
{
    // Element hooks return null here. Stages that present trials override them to use
    // taskViewElements.
    return null;
}

// Override to configure Task Construction
protected override GeneralTaskTrial UseTrial()
{
    return new EFMatFluencyTaskTrial();
}

// Override to configure Task Construction
protected override GeneralTrialSequenceController UseTrialSequenceController()
{
    return new EFMatFluencyTrialSequenceController();
}

// Override to configure Task Construction
protected override GeneralTaskView UseStimulusView()
{
    return new EFMatFluencyStimulusView();
}

// Override to configure Task Construction
protected override ITaskViewElements UseStimulusViewElements()
{
    return null;
}

// Override to configure Task Construction
protected override GeneralTaskResponseView UseResponseView()
{
    return new EFMatFluencyResponseView();
}

// Override to configure Task Construction
protected override ITaskViewElements UseResponseViewElements()
{
    return null;
}

// Override to configure Task Construction
protected override GeneralTaskTrialLogger UseTrialLogger()
{
    return new EFMatFluencyTrialLogger();
}

// Override to configure Task Construction
protected override GeneralTaskSummaryLogger UseSummaryLogger()
{
    return new EFMatFluencySummaryLogger();
}

// Override to configure Task Construction
protected override GeneralTaskAccumulator UseAccumulator()
{
    return new EFMatFluencyAccumulator();
}

/// <summary>
/// No dataset by default. Item-based stages override this with a key such as "assessment" or
/// "practice".
/// </summary>
protected virtual EFMatFluencyDataset UseDataset(EFMatFluencyDataSource dataSource)
{
    return null;
}

// Override to configure Task Construction
protected override ITaskItemConfigurator UseItemConfigurator()
{
    return null;
}

// Override to configure Task Construction
protected override ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig()
{
    return null;
}

/// <summary>
/// The key is ignored here, and every call yields a new configurator.
/// </summary>
protected virtual EFMatFluencyItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
{
    return new EFMatFluencyItemConfigurator();
}

/// <summary>
/// Wraps the stage's dataset so the item configurator draws from it.
/// </summary>
protected virtual EFMatFluencyItemConfiguratorConfig ItemConfiguratorConfig(EFMatFluencyDataset dataset)
{
    return new EFMatFluencyItemConfiguratorConfig
    {
        dataset = dataset
    };
}

}

}
