/*
 * Builds the guided tutorial task that demonstrates trials. BaseBuilder passes the task config
 * through without looking up a dataset and gives the sequence algorithm a count of zero. There is
 * no task view and no responder. Tutorial stimulus and response views are used, the task view
 * elements come from the tutorial set, and the intro is configured through UseTaskIntroConfig.
 */
using TaskPattern;
using Stimuli;
using EFMat;
using EFMatCongruency;
using EFMatUI;

namespace EFMatFlanker
{
    public class EFMatFlankerTutorialTaskBuilder : EFMatFlankerBaseTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            var builder = base.BaseBuilder();
        
            // The config goes in without dataSource, dataset or stimulusSet being set, unlike in
            // the assessment builder.
            builder.SetTaskConfig(_taskConfig);
        
            var datasetCount = 0;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(datasetCount));
        
            return builder;
        }

        protected override GeneralTask UseTask() { return new EFMatFlankerTutorialTask(); }

        protected override GeneralTaskView UseTaskView() { return null; }
        
        protected override GeneralTaskView UseStimulusView() { return new EFMatTutorialStimulusView(); }
        
        protected override GeneralTaskResponseView UseResponseView() { return new EFMatTutorialResponseView(); }
        
        protected override GeneralTaskResponder UseResponder() { return null; }

        protected override ITaskViewElements UseTaskViewElements() { return _viewElements.tutorialViewElements; }

        // We still need to refer to the same `viewElements` for configurator creation.
        protected override ITaskViewElements UseStimulusViewElements() { return _viewElements.taskViewElements.stimulusViewElements; }

        protected override ITaskViewElements UseResponseViewElements() { return _viewElements.taskViewElements.responseViewElements; }

        protected override ITaskActivity UseTaskIntro() { return new MockTrialActivityIntro(); }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            // This intro differs from the other flanker intros. It has a "Let's Go!" button,
            // autoContinueAfterDelay turned off, mockTrialTutorialViewElements for its activity
            // and an added EFMatFlankerMockTrialActivityProvider.
            return new MockTrialActivityIntroConfig
            {
                infoViewConfig = new EFMatInfoViewConfig
                {
                    title = "I'll show you.",
                    body = "Tap on the button that is pointing in the same direction as the middle arrow.",
                    tip = "Try to answer before the arrows go away.",
                    buttonLabel = "Let's Go!",
                    autoContinueAfterDelay = false,
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialTutorialViewElements,
                mockTrialProvider = new EFMatFlankerMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements),
                
                activityProvider = new EFMatFlankerMockTrialActivityProvider(),
            };
        }

        protected override ITaskView UseTaskIntroView() { return new MockTrialActivityIntroView(); }

        protected override ITaskViewElements UseTaskIntroViewElements() { return _viewElements.introViewElements; }
    }
}
