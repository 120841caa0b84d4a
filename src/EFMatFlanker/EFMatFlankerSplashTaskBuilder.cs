/*
 * Builds the opening splash task of the flanker run. It reuses the base builder setup but hands
 * over the task config without a dataset and gives the sequence algorithm a count of zero. The
 * task, stimulus and response views and the responder are all left null. It shows a splash intro
 * titled "Flanker" with a "Let's Go!" button.
 */
using TaskPattern;
using Stimuli;
using EFMat;
using EFMatCongruency;

namespace EFMatFlanker
{
    // Note: Splash task slightly ignores the base class...
    public class EFMatFlankerSplashTaskBuilder : EFMatFlankerBaseTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            var builder = base.BaseBuilder();
            
            // Unlike the assessment builder, no dataSource, dataset or stimulusSet is filled in
            // before the config is set.
            builder.SetTaskConfig(_taskConfig);
            
            var datasetCount = 0;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(datasetCount));
        
            return builder;
        }

        // Splash doesn't use stimulusView or responseView
        protected override GeneralTask UseTask() { return new EFMatSplashTask(); }
        protected override GeneralTaskView UseTaskView() { return null; }
        protected override GeneralTaskView UseStimulusView() { return null; }
        protected override GeneralTaskResponseView UseResponseView() { return null; }
        protected override GeneralTaskResponder UseResponder() { return null; }

        protected override ITaskViewElements UseTaskViewElements() { return _viewElements.tutorialViewElements; }

        /// <summary>
        /// The intro activity is the splash variant, while UseTaskIntroView still returns the
        /// regular MockTrialActivityIntroView.
        /// </summary>
        protected override ITaskActivity UseTaskIntro() { return new MockTrialSplashActivityIntro(); }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return new MockTrialActivityIntroConfig 
            {
                infoViewConfig = new EFMatInfoViewConfig
                {
                    title = "Flanker",
                    body = "...",
                    buttonLabel = "Let's Go!"
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialSplashViewElements,
                mockTrialProvider = new EFMatFlankerMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements),
            };
        }

        protected override ITaskView UseTaskIntroView() { return new MockTrialActivityIntroView(); }

        protected override ITaskViewElements UseTaskIntroViewElements() { return _viewElements.introViewElements; }
    }
}
