using EFMat;
using TaskPattern;

namespace EFMatComparison
{
	/// <summary>
	/// Wires a comparison block: the task on the scene's task view, the pairs of its number set in
	/// order, the number buttons and the loggers. The stage builders name the set, the task and
	/// whether the progress bar shows.
	/// </summary>
	public class EFMatComparisonBaseTaskBuilder : EFMatTaskBuilder
	{
		protected EFMatComparisonTaskConfig _taskConfig { get { return TaskConfig as EFMatComparisonTaskConfig; } }
		protected EFMatComparisonTaskControllerViewElements _viewElements { get { return ViewElements as EFMatComparisonTaskControllerViewElements; } }

		private EFMatComparisonItemConfigurator _itemConfigurator;

		protected override GeneralTaskBuilder BaseBuilder()
		{
			// Written into this block's own copy of the config.
			_taskConfig.numberSetLabel = UseNumberSetLabel();
			_taskConfig.dataset = _taskConfig.dataSource.DatasetWithLabel(_taskConfig.numberSetLabel);

			var builder = base.BaseBuilder();
			builder.SetTaskConfig(_taskConfig);
			builder.SetTaskViewConfig(UseTaskViewConfig());
			builder.SetAlgorithm(UseSimpleSequenceAlgorithm());
			builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(_taskConfig.dataset.Count));
			builder.SetItemConfigurator(ItemConfigurator());
			builder.SetItemConfiguratorConfig(new EFMatComparisonItemConfiguratorConfig
			{
				dataset = _taskConfig.dataset
			});

			return builder;
		}

		protected virtual EFMatComparisonDatasetItem.NumberSetLabel UseNumberSetLabel()
		{
			return EFMatComparisonDatasetItem.NumberSetLabel.Assessment;
		}

		/// <summary>
		/// No progress bar by default.
		/// </summary>
		protected virtual EFMatComparisonTaskViewConfig UseTaskViewConfig()
		{
			return new EFMatComparisonTaskViewConfig();
		}

		/// <summary>
		/// One configurator a block, shared by the task, its number buttons and its trial logger.
		/// </summary>
		protected EFMatComparisonItemConfigurator ItemConfigurator()
		{
			if (_itemConfigurator == null)
			{
				_itemConfigurator = new EFMatComparisonItemConfigurator();
			}
			return _itemConfigurator;
		}

		protected override GeneralTask UseTask()
		{
			return new EFMatComparisonTask();
		}

		protected override GeneralTaskView UseTaskView()
		{
			return new EFMatComparisonTaskView();
		}

		protected override ITaskViewElements UseTaskViewElements()
		{
			return _viewElements.taskViewElements;
		}

		protected override GeneralTaskTrial UseTrial()
		{
			return new EFMatComparisonTaskTrial();
		}

		protected override GeneralTaskView UseStimulusView()
		{
			return new EFMatComparisonStimulusView();
		}

		protected override ITaskViewElements UseStimulusViewElements()
		{
			return _viewElements.taskViewElements.stimulusViewElements;
		}

		protected override GeneralTaskResponder UseResponder()
		{
			return new EFMatComparisonResponder();
		}

		protected override GeneralTaskResponseView UseResponseView()
		{
			return new EFMatComparisonNumberResponseView
			{
				itemConfigurator = ItemConfigurator(),
				practiceFeedbackElements = _viewElements.practiceFeedbackElements
			};
		}

		protected override ITaskViewElements UseResponseViewElements()
		{
			return _viewElements.taskViewElements.responseViewElements;
		}

		protected override GeneralTaskTrialLogger UseTrialLogger()
		{
			var logger = new EFMatComparisonTrialLogger();
			logger.SetItemConfig(ItemConfigurator());
			return logger;
		}

		protected override GeneralTaskSummaryLogger UseSummaryLogger()
		{
			return new EFMatComparisonSummaryLogger();
		}

		protected override GeneralTaskAccumulator UseAccumulator()
		{
			return new EFMatComparisonAccumulator();
		}
	}
}
