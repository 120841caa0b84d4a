/*
 * Sets up the flanker assessment task on top of the base flanker builder. BaseBuilder takes a
 * dataset from the shared data source and stores it, with the data source and the matching
 * stimulus set, on the task config. It then picks an item configurator for the stimulus type and
 * sizes the sequence algorithm to the dataset's trial count. The other overrides point at the
 * task, stimulus and response view elements and set up a mock-trial intro. The practice, task-only
 * and new-tutorial builders derive from this class and change pieces such as the dataset key.
 */
using TaskPattern;
using EFMat;
using EFMatCongruency;
using EFMatSoftwareTutorial;
using Stimuli;

namespace EFMatFlanker
{
    public class EFMatFlankerAssessmentTaskBuilder : EFMatFlankerBaseTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            var builder = base.BaseBuilder();
        
            _taskConfig.dataSource = _dataSource;
            // UseDataset is virtual, so subclasses reuse this whole method with another key; the
            // dataset has to be in place before its Count is read further down.
            _taskConfig.dataset = UseDataset(_taskConfig.dataSource);
            
            var stimTypeKey = StimTypeToKey(_taskConfig.stimType);
            
            // All trial configs need to copy over StimulusSet from DataSource config.
            _taskConfig.stimulusSet = _dataSource.StimulusSetWithKey(stimTypeKey);
            
            // The config is handed over only after dataSource, dataset and stimulusSet are filled
            // in, so the builder receives it populated.
            builder.SetTaskConfig(_taskConfig);
            
            // This is null for a stim type that StimTypeToKey maps to "max", because
            // ItemConfiguratorWithKey has no branch for that key.
            var itemConfigurator = ItemConfiguratorWithKey(stimTypeKey);
        
            builder.SetItemConfigurator(itemConfigurator);
            builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));
        
            var datasetCount = _taskConfig.dataset.Count;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(datasetCount));
        
            return builder;
        }

        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource)
        {
            return dataSource.DatasetWithKey("assessment");
        }

        protected override ITaskViewElements UseTaskViewElements() { return _viewElements.taskViewElements; }

        protected override ITaskViewElements UseStimulusViewElements() { return _viewElements.taskViewElements.stimulusViewElements; }

        protected override ITaskViewElements UseResponseViewElements() { return _viewElements.taskViewElements.responseViewElements; }

        protected override ITaskActivity UseTaskIntro() { return new MockTrialActivityIntro(); }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return new MockTrialActivityIntroConfig
            {
                infoViewConfig = new EFMatInfoViewConfig
                {
                    title = "Your turn!",
                    body = "Tap on the button that is pointing in the same direction as the middle arrow.",
                    tip = "Try to answer before the arrows go away.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatFlankerMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements)
            };
        }

        protected override ITaskView UseTaskIntroView() { return new MockTrialActivityIntroView(); }

        protected override ITaskViewElements UseTaskIntroViewElements() { return _viewElements.introViewElements; }
    
    }
}
