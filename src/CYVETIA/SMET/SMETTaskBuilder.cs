/*
 * Assembles the SMET task by filling the base builder's hooks with SMET-specific task, trial
 * sequence controller, view adapters, loggers and accumulator, then wiring the infinite-sequence
 * algorithm, responder config and item configurator. BuildTask first resolves the dataset and
 * stores it on the task config, so the item configurator config built afterwards receives it. The
 * three private properties cast the base TaskConfig, ViewElements and DataSource to SMET types.
 */
using EFMat;
using TaskPattern.GTP;
using CYVETIA;
using Stimuli;
using CoreSequence;
using EFMat.Asynkron;
using Stimuli.TrackStimuli;
using TaskPattern;
using TrialSequenceCore;

namespace CYVETIA.SMET {
	/// <summary>
	/// A task builder that creates a GeneralTask for the SMET task.
	/// The builder uses the SMET specific TaskData and SMETTaskDataSource for this purpose - which the actual task doesn't need to know anything about.
	/// </summary>
	public class SMETTaskBuilder : BaseTaskBuilder {
		/// <summary>
		/// Because of the `as` cast, a TaskConfig of another type gives null here, and BuildTask
		/// then throws on its first assignment.
		/// </summary>
		protected SMETTaskConfig _taskConfig => TaskConfig as SMETTaskConfig;
		SMETTaskControllerViewElements _viewElements => ViewElements as SMETTaskControllerViewElements;
		SMETTaskDataSource _dataSource => DataSource as SMETTaskDataSource;

		public override ITask BuildTask() {
			// Building the SMET Task
			_taskConfig.Dataset = UseDataset(_dataSource);

			var builder = BaseBuilder();
			builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());

			// When TaskConfig does not implement ITaskTimingConfigSource, the `?.` yields a null
			// timing config, which is passed on to UseResponderConfig unchanged.
			ITaskTimingConfig taskTimingConfig = (TaskConfig as ITaskTimingConfigSource)?.TimingConfig;
			builder.SetResponderConfig(UseResponderConfig(taskTimingConfig));

			builder.SetItemConfigurator(UseItemConfigurator());
			// Reads the dataset stored at the start of BuildTask, so the dataset lookup has to
			// happen before this line.
			builder.SetItemConfiguratorConfig(UseTaskItemConfiguratorConfig(_taskConfig.Dataset));

			return builder.Build(BuilderConfig);
		}
		
		protected override GeneralTask UseTask() {
			return new SMETTask();
		}

		SMETTaskDataset UseDataset(SMETTaskDataSource dataSource) {
			// Always picks the entry under the fixed key "default"; any other datasets in the
			// source are not used here.
			return dataSource.DatasetWithKey("default");
		}

		protected override GeneralTrialSequenceController UseTrialSequenceController() {
			return new SMETTrialSequenceController();
		}

		protected override GeneralTaskView UseStimulusView() {
			return new SMETTaskStimulusViewAdapter();
		}

		protected override ITaskViewElements UseStimulusViewElements() {
			// Stimulus and response views both take their elements from the nested
			// taskViewElements of the controller's view elements.
			return _viewElements.taskViewElements.stimulusViewElements;
		}

		protected override GeneralTaskResponseView UseResponseView() {
			return new SMETTaskResponseViewAdapter();
		}

		protected override ITaskViewElements UseResponseViewElements() {
			return _viewElements.taskViewElements.responseViewElements;
		}

		protected override GeneralTaskTrialLogger UseTrialLogger() {
			return new SMETTaskTrialLogger(_taskConfig.LoggingMeta);
		}

		protected override GeneralTaskSummaryLogger UseSummaryLogger() {
			return new SMETTaskSummaryLogger(_taskConfig.LoggingMeta);
		}

		protected override GeneralTaskAccumulator UseAccumulator() {
			return new SMETTaskAccumulator();
		}

		protected override ITaskItemConfigurator UseItemConfigurator() {
			return new SMETTaskItemConfigurator();
		}

		/// <summary>
		/// A dataset that is not an SMETTaskDataset becomes null through the `as` cast instead of
		/// throwing.
		/// </summary>
		protected override ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig(ITaskDataset dataset = null) {
			return new SMETTaskItemConfiguratorConfig()
			{
				dataset = dataset as SMETTaskDataset,
			};
		}
	}
}
