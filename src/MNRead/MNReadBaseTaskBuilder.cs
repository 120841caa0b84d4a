/*
 * Supplies the MNRead version of each part that EFMatTaskBuilder assembles into a task, and adds
 * an infinite-sequence algorithm to the base builder. Config, view elements and data source are
 * read through `as` casts of the base properties, so a value of another type reads as null. The
 * hooks that return null here are overridden by subclasses such as the assessment builder, which
 * also sets its item configurator and its config itself.
 */
using EFMat;
using TaskPattern;
using UnityEngine;

namespace MNRead
{
	public class MNReadBaseTaskBuilder : EFMatTaskBuilder
	{
		protected MNReadTaskConfig _taskConfig => TaskConfig as MNReadTaskConfig;
		protected MNReadTaskControllerViewElements _viewElements => ViewElements as MNReadTaskControllerViewElements;
		protected MNReadDataSource _dataSource => DataSource as MNReadDataSource;
		
		
		protected override GeneralTaskBuilder BaseBuilder()
		{
			var baseBuilder = base.BaseBuilder();
			// Subclasses get this algorithm only by calling base.BaseBuilder before adding their
			// own settings.
			baseBuilder.SetAlgorithm(UseInfiniteSequenceAlgorithm());
			return baseBuilder;
		}
		
		protected override GeneralTask UseTask()
		{
			return new MNReadTask();
		}
		
		protected override GeneralTaskView UseTaskView()
		{
			return new MNReadTaskView();
		}
		
		/// <summary>
		/// Returns a new default config whatever includeProgess is.
		/// </summary>
		protected virtual ITaskViewConfig UseTaskViewConfig(bool includeProgess=false)
		{
			return new MNReadTaskViewConfig();
		}
		
		protected override ITaskViewElements UseTaskViewElements()
		{
			return null;
		}
		
		protected override GeneralTaskTrial UseTrial()
		{
			return new MNReadTaskTrial();
		}
		
		protected override CoreSequence.GeneralTrialSequenceController UseTrialSequenceController()
		{
			return new MNReadTrialSequenceController();
		}
		
		protected override GeneralTaskView UseStimulusView()
		{
			return new MNReadStimulusView();
		}
		
		protected override ITaskViewElements UseStimulusViewElements()
		{
			// Throws NullReferenceException when the view elements are missing or of another type,
			// because _viewElements is then null.
			return _viewElements.taskViewElements.stimulusViewElements;
		}

		protected override GeneralTaskResponder UseResponder()
		{
			return new MNReadResponder();
		}
		
		protected override GeneralTaskResponseView UseResponseView()
		{
			return new MNReadResponseView();
		}

		protected override GeneralTaskResponderConfig UseResponderConfig(
			ITaskTimingConfig timingConfig = null)
		{
			// A timing config that is not an MNReadNewTimingConfig becomes a null timingConfig.
			return new MNReadResponderConfig
			{
				timingConfig = timingConfig as MNReadNewTimingConfig
			};
		}
		
		protected override ITaskViewElements UseResponseViewElements()
		{
			return _viewElements.taskViewElements.responseViewElements;
		}
		
		protected override GeneralTaskTrialLogger UseTrialLogger()
		{
			return new MNReadTrialLogger();
		}

		protected override GeneralTaskSummaryLogger UseSummaryLogger()
		{
			return new MNReadSummaryLogger();
		}
		
		protected override GeneralTaskAccumulator UseAccumulator()
		{
			return new MNReadAccumulator();
		}
		
		
		protected virtual MNReadDataset UseDataset(MNReadDataSource dataSource)
		{
			return null;
		}
		
		protected override ITaskItemConfigurator UseItemConfigurator()
		{
			return null;
		}
			
		protected override ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig()
		{
			return null;
		}
		
		protected virtual MNReadItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
		{
			return new MNReadItemConfigurator();
		}
		
		protected virtual MNReadItemConfiguratorConfig ItemConfiguratorConfig(MNReadDataset dataset, MNReadStimulusSet stimulusSet)
		{
			return new MNReadItemConfiguratorConfig
			{
				dataset = dataset,
				stimulusSet = stimulusSet
			};
		}
		
		
		/// <summary>
		/// Linear search of the view elements' stimulus sets that returns the first set with a
		/// matching key. It returns null when the elements, the list or a match is missing.
		/// Example: keys ["a","b"] with key "b" return the second set.
		/// </summary>
		protected virtual MNReadStimulusSet UseStimulusSet(string stimulusSetKey)
		{
			if (_viewElements == null) return null;
			
			if (_viewElements.stimulusSets == null) return null;
			
			
			MNReadStimulusSet stimulusSet = null;
			for (int i = 0; i < _viewElements.stimulusSets.Count; i++)
			{
				if (_viewElements.stimulusSets[i].key == stimulusSetKey)
				{
					stimulusSet = _viewElements.stimulusSets[i];
					break;
				}
			}

			return stimulusSet;
				
		}
	}
}
