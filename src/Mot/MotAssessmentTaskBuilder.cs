/*
 * Builds the assessment task by extending the base builder. It attaches the shared data source and
 * its "assessment" dataset to the task config, then gives the builder that config, an item
 * configurator, a configurator config made from the dataset and stimulus set, and a view config.
 */
using TaskPattern;

namespace Mot {
	// builder for creating Mot assessment task
	public class MotAssessmentTaskBuilder : MotBaseTaskBuilder {
		protected override GeneralTaskBuilder BaseBuilder() {
			GeneralTaskBuilder builder = base.BaseBuilder();

			// The data source must be on the config before UseDataset reads it, and the chosen
			// dataset is stored on the same config object.
			_taskConfig.dataSource = _dataSource;
			_taskConfig.dataset = UseDataset(_taskConfig.dataSource);

			builder.SetTaskConfig(_taskConfig);

			// The base ItemConfiguratorWithKey does not read this key.
			string stimKey = "";
			builder.SetItemConfigurator(ItemConfiguratorWithKey(stimKey));

			// This is null when no stimulus set has a matching key or the view elements are
			// missing.
			MotStimulusSet stimSet = UseStimulusSet(_taskConfig.stimulusSetKey);
			builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset, stimSet));

			builder.SetTaskViewConfig(UseTaskViewConfig(true));

			return builder;
		}

		protected override MotDataset UseDataset(MotDataSource dataSource) {
			return dataSource.DatasetWithKey("assessment");
		}

		protected override ITaskViewElements UseTaskViewElements() {
			return _viewElements.taskViewElements;
		}

		protected override ITaskViewElements UseStimulusViewElements() {
			return _viewElements.taskViewElements.stimulusViewElements;
		}

		protected override ITaskViewElements UseResponseViewElements() {
			return _viewElements.taskViewElements.responseViewElements;
		}
	}
}
