/*
 * Builds the assessment task on top of the base builder. It looks up the "assessment" dataset in
 * the data source and stores it on the task config. It then wires the item configurator with that
 * dataset and with the stimulus set named by the config's stimulusSetKey.
 */
using SequenceSystem.PrimitiveTypes;
using TaskPattern;
using UnityEngine;

namespace MNRead
{
	public class MNReadAssessmentTaskBuilder : MNReadBaseTaskBuilder
	{
		protected override GeneralTaskBuilder BaseBuilder()
		{
			var builder = base.BaseBuilder();

			// The data source goes onto the config first because the next line reads it back from
			// there.
			_taskConfig.dataSource = _dataSource;
			
			// Order matters: the dataset must be on the config before ItemConfiguratorConfig reads
			// _taskConfig.dataset below.
			_taskConfig.dataset = UseDataset(_taskConfig.dataSource);
			builder.SetTaskConfig(_taskConfig);
			

			builder.SetItemConfigurator(ItemConfiguratorWithKey(""));
			var stimulusSet = UseStimulusSet(_taskConfig.stimulusSetKey);
			builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset, stimulusSet));
			builder.SetTaskViewConfig(UseTaskViewConfig(true));
			
			return builder;
		}

		protected override MNReadDataset UseDataset(MNReadDataSource dataSource)
		{
			return dataSource.DatasetWithKey(
				"assessment");
		}

		protected override ITaskViewElements UseTaskViewElements()
		{
			return _viewElements.taskViewElements;
		}
		
		protected override ITaskViewElements UseStimulusViewElements()
		{
			return _viewElements.taskViewElements.stimulusViewElements;
		}
		
		protected override ITaskViewElements UseResponseViewElements()
		{
			return _viewElements.taskViewElements.responseViewElements;
		}

	}
}
