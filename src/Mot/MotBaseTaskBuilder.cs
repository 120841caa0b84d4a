/*
 * Supplies the Mot-specific parts to the shared task builder. Each Use override names the concrete
 * task, trial, views, responder, loggers or accumulator, and BaseBuilder adds an infinite-sequence
 * algorithm. Typed properties cast the inherited config, view elements and data source to their
 * Mot types. Several hooks return null here; the assessment builder, and the practice and remedial
 * builders through it, override the dataset and view-element hooks.
 */
using EFMat;
using TaskPattern;
using UnityEngine;

namespace Mot {
	// Base task builder for creating Mot tasks
	public class MotBaseTaskBuilder : EFMatTaskBuilder {
		/// <summary>
		/// Each access re-casts the inherited value, so writes such as setting dataSource change
		/// the very object the builder was given.
		/// </summary>
		protected MotTaskConfig _taskConfig { get { return TaskConfig as MotTaskConfig; } }
		protected MotTaskControllerViewElements _viewElements { get { return ViewElements as MotTaskControllerViewElements; } }
		protected MotDataSource _dataSource { get { return DataSource as MotDataSource; } }

		protected override GeneralTaskBuilder BaseBuilder() {
			GeneralTaskBuilder builder = base.BaseBuilder();
			builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());
			return builder;
		}

		protected override GeneralTask UseTask() { return new MotTask(); }

		protected override GeneralTaskView UseTaskView() { return new MotTaskView(); }
		/// <summary>
		/// includeProgess is not read here; each call returns a new MotTaskViewConfig.
		/// </summary>
		protected virtual ITaskViewConfig UseTaskViewConfig(bool includeProgess = false) {
			return new MotTaskViewConfig();
		}

		protected override ITaskViewElements UseTaskViewElements() { return null; }

		protected override GeneralTaskTrial UseTrial() { return new MotTaskTrial(); }

		protected override GeneralTaskView UseStimulusView() { return new MotStimulusView(); }

		protected override ITaskViewElements UseStimulusViewElements() { return null; }

		protected override GeneralTaskResponder UseResponder() { return new MotResponder(); }

		protected override GeneralTaskResponseView UseResponseView() { return new MotResponseView(); }

		/// <summary>
		/// The timing config is cast with as, so a null value or one of another type leaves the
		/// responder's timingConfig null.
		/// </summary>
		protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null) {
			return new MotResponderConfig() { timingConfig = timingConfig as MotTimingConfig };
		}

		protected override ITaskViewElements UseResponseViewElements() { return null; }

		protected override GeneralTaskTrialLogger UseTrialLogger() { return new MotTrialLogger(); }

		protected override GeneralTaskSummaryLogger UseSummaryLogger() { return new MotSummaryLogger(); }

		protected override GeneralTaskAccumulator UseAccumulator() { return new MotAccumulator(); }

		protected virtual MotDataset UseDataset(MotDataSource dataSource) { return null; }

		protected override ITaskItemConfigurator UseItemConfigurator() { return null; }

		protected override ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig() { return null; }

		/// <summary>
		/// stimTypeKey is not used; each call returns a new configurator.
		/// </summary>
		protected virtual MotItemConfigurator ItemConfiguratorWithKey(string stimTypeKey) {
			return new MotItemConfigurator();
		}

		/// <summary>
		/// sizingConfig is taken from the task config. MotItemConfigurator reads the dataset, the
		/// stimulus set and the sizing in SetStim, so all three must be set here.
		/// </summary>
		protected virtual MotItemConfiguratorConfig ItemConfiguratorConfig(MotDataset dataset, MotStimulusSet stimulusSet) {
			return new MotItemConfiguratorConfig() {
				dataset = dataset,
				stimulusSet = stimulusSet,
				sizingConfig = _taskConfig.sizingConfig
			};
		}

		/// <summary>
		/// Returns the first set whose key equals the argument, or null when the view elements or
		/// their list are absent or nothing matches. For example, keys ["a","b"] searched for "c"
		/// give null.
		/// </summary>
		protected virtual MotStimulusSet UseStimulusSet(string stimulusSetKey) {
			if (_viewElements == null) { return null; }
			if (_viewElements.stimulusSets == null) { return null; }

			MotStimulusSet set = null;
			for (int i = 0; i < _viewElements.stimulusSets.Count; i++) {
				if (_viewElements.stimulusSets[i].key == stimulusSetKey) {
					set = _viewElements.stimulusSets[i];
					break;
				}
			}
			return set;
		}
	}
}
