/*
 * Base factory that supplies the Ufov pieces (task, trial, views, responder, loggers, accumulator)
 * to the general builder pipeline. Typed properties cast the inherited TaskConfig, ViewElements
 * and DataSource to their Ufov types and yield null when the object is of another type. Several
 * hooks return null here (view elements, dataset, item configurator and its config), leaving
 * subclasses to supply them. ItemConfiguratorConfig and UseStimulusSet read the task config and
 * view elements, so those must be set before BaseBuilder runs.
 */
using EFMat;
using TaskPattern;
using UnityEngine;

namespace Ufov
{    
    public class UfovBaseTaskBuilder : EFMatTaskBuilder
    {
        protected UfovTaskConfig _taskConfig {
	        get {
		        return TaskConfig as UfovTaskConfig;
	        }
        }

        protected UfovTaskControllerViewElements _viewElements {
	        get {
		        return ViewElements as UfovTaskControllerViewElements;
	        }
        }

        protected UfovDataSource _dataSource {
	        get {
		        return DataSource as UfovDataSource;
	        }
        }

        protected override GeneralTaskBuilder BaseBuilder()
        {
            var b = base.BaseBuilder();
            
            // Each Ufov builder gets this algorithm, since the subclasses call base.BaseBuilder
            // first.
            b.SetAlgorithm(UseInfiniteSequenceAlgorithm());

            return b;
        }

        protected override TaskPattern.GeneralTask UseTask()
        {
	        return new UfovTask();
        }

        protected override TaskPattern.GeneralTaskView UseTaskView()
        {
	        return new UfovTaskView();
        }

        protected virtual ITaskViewConfig UseTaskViewConfig(bool includeProgess = false)
        {
	        return new UfovTaskViewConfig();
        }
        
        protected override ITaskViewElements UseTaskViewElements()
        {
	        return null;
        }
        
        protected override GeneralTaskTrial UseTrial()
        {
            return new UfovTaskTrial();
        }

        protected override TaskPattern.GeneralTaskView UseStimulusView()
        {
	        return new UfovStimulusView();
        }

        protected override TaskPattern.ITaskViewElements UseStimulusViewElements()
        {
	        return null;
        }

        protected override GeneralTaskResponder UseResponder()
        {
            return new UfovResponder();
        }
        
        protected override TaskPattern.GeneralTaskResponseView UseResponseView()
        {
	        return new UfovResponseView();
        }

        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
        {
	        // timingConfig becomes null when the argument is null or is not a UfovTimingConfig.
	        return new UfovResponderConfig()
	        {
		        timingConfig = timingConfig as UfovTimingConfig
	        };
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
	        return null;
        }

        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            return new UfovTrialLogger();
        }

        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            return new UfovSummaryLogger();
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            return new UfovAccumulator();
        }
        
        protected virtual UfovDataset UseDataset(UfovDataSource dataSource)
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

        /// <summary>
        /// The key is not used here; every call returns a new configurator.
        /// </summary>
        protected virtual UfovItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
        {
            return new UfovItemConfigurator();
        }
        
        /// <summary>
        /// Copies the durations, sizing, button opacities and practice flags from the task config,
        /// so the item configurator needs no access to the config itself. The fixation and mask
        /// value sources are passed on without being stepped; they are stepped once per trial
        /// later.
        /// </summary>
        protected virtual UfovItemConfiguratorConfig ItemConfiguratorConfig(UfovDataset dataset, UfovStimulusSet stimulusSet)
        {
            return new UfovItemConfiguratorConfig
            {
		        dataset = dataset,
		        stimulusSet = stimulusSet,
				fixationDuration = _taskConfig.fixationDuration,
				maskDuration = _taskConfig.maskDuration,
				sizingConfig = _taskConfig.sizingConfig,
				enabledButtonOpacity = _taskConfig.enabledButtonOpacity,
				disabledButtonOpacity = _taskConfig.disabledButtonOpacity,
				enableFacePractice = _taskConfig.enableFacePractice,
				enableStarPractice = _taskConfig.enableStarPractice
            };
        }

        /// <summary>
        /// Linear search that returns the first set whose key equals stimulusSetKey, so with
        /// duplicate keys the earliest wins. Missing view elements, a missing list or no match all
        /// give null.
        /// </summary>
        protected virtual UfovStimulusSet UseStimulusSet(string stimulusSetKey)
        {
	        if (_viewElements == null) return null;
	        if (_viewElements.stimulusSets == null) return null;
	        UfovStimulusSet result = null;
	        for (var i = 0; i < _viewElements.stimulusSets.Count; i++)
	        {
		        if (_viewElements.stimulusSets[i].key == stimulusSetKey)
		        {
			        result = _viewElements.stimulusSets[i];
			        break;
		        }
	        }

	        return result;
        }
    }
}
