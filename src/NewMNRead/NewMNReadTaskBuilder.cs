/*
 * Assembles the reading task by overriding each factory hook of the base builder with the task's
 * own task, views, responder, loggers, accumulator and item configurator. BuildTask starts from
 * the base builder and fetches the assessment dataset from the data source. It stores that dataset
 * on the task config, then hands the same dataset to the item configurator config and pairs it
 * with an infinite-sequence algorithm, since the dataset produces trials on demand. The typed
 * accessors cast the base properties, so they give null when the base holds a different type.
 */
using UnityEngine;

namespace NewMNRead {
public class NewMNReadTaskBuilder : BaseTaskBuilder {
	protected NewMNReadTaskConfig _taskConfig => TaskConfig as NewMNReadTaskConfig;

	protected NewMNReadTaskControllerViewElements _viewElements => ViewElements as NewMNReadTaskControllerViewElements;

	protected NewMNReadTaskDataSource _dataSource => DataSource as NewMNReadTaskDataSource;

	// override
	public override TaskPattern.ITask BuildTask()
	{
		var builder = BaseBuilder();
		// Stored before the item configurator config is built from it; if the assessment key is
		// missing this is null and the configurator gets no dataset.
		_taskConfig.Dataset = UseDataset(_dataSource);
		// Timing comes only from a task config that implements the timing-source interface;
		// otherwise it is null and the responder config gets no timing.
		var timingConfig = (TaskConfig as TaskPattern.ITaskTimingConfigSource)?.TimingConfig;
		builder.SetResponderConfig(UseResponderConfig(timingConfig));
		builder.SetItemConfigurator(UseItemConfigurator());
		builder.SetItemConfiguratorConfig(UseTaskItemConfiguratorConfig(_taskConfig.Dataset));
		builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());
		return builder.Build(BuilderConfig);
	}

	protected override TaskPattern.GeneralTask UseTask() => new NewMNReadTask();

	protected virtual NewMNReadTaskDataset UseDataset(NewMNReadTaskDataSource dataSource) => dataSource.DatasetWithKey("assessment");

	protected override TaskPattern.GeneralTaskView UseTaskView() => new NewMNReadTaskView();

	protected override TaskPattern.ITaskViewElements UseTaskViewElements() => _viewElements.TaskViewElements;

	protected override CoreSequence.GeneralTrialSequenceController UseTrialSequenceController() => new NewMNReadTrialSequenceController();

	protected override TaskPattern.GeneralTaskView UseStimulusView() => new NewMNReadTaskStimulusView();

	protected override TaskPattern.ITaskViewElements UseStimulusViewElements() => _viewElements.TaskViewElements.StimulusViewElements;

	protected override TaskPattern.GeneralTaskResponder UseResponder() => new NewMNReadTaskResponder();

	protected override TaskPattern.GeneralTaskResponderConfig UseResponderConfig(TaskPattern.ITaskTimingConfig timingConfig = null) => new NewMNReadTaskResponderConfig {
		timingConfig = timingConfig as TaskPattern.GeneralTaskTimingConfig
	};

	protected override TaskPattern.GeneralTaskResponseView UseResponseView() => new NewMNReadTaskResponseView();

	protected override TaskPattern.ITaskViewElements UseResponseViewElements() => _viewElements.TaskViewElements.ResponseViewElements;

	protected override TaskPattern.GeneralTaskTrialLogger UseTrialLogger() {
		// Both loggers need the builder config to be the task's own type, since stage info and
		// script context are read straight off the cast.
		var builderConfig = BuilderConfig as NewMNReadTaskBuilderConfig;
		return new NewMNReadTaskTrialLogger(builderConfig.StageInfo, builderConfig.ScriptContext);
	}

	protected override TaskPattern.GeneralTaskSummaryLogger UseSummaryLogger() {
		var builderConfig = BuilderConfig as NewMNReadTaskBuilderConfig;
		return new NewMNReadTaskSummaryLogger(builderConfig.StageInfo, builderConfig.ScriptContext);
	}

	protected override TaskPattern.GeneralTaskAccumulator UseAccumulator() => new NewMNReadTaskAccumulator();

	protected override TaskPattern.ITaskItemConfigurator UseItemConfigurator() => new NewMNReadTaskItemConfigurator();

	protected override TaskPattern.ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig(TaskPattern.ITaskDataset dataset = null) => new NewMNReadTaskItemConfiguratorConfig {
		Dataset = dataset as NewMNReadTaskDataset
	};
}
} // NewMNRead
