/*
 * Practice variant of the assessment builder. It draws the "practice" dataset, runs a practice
 * task and response view, gives the stimulus view practice feedback elements and shows a practice
 * intro. Everything else, including the item configurator and stimulus set, comes from the
 * inherited BaseBuilder.
 */
using TaskPattern;
using Stimuli;
using EFMat;
using EFMatCongruency;
using EFMatSoftwareTutorial;

namespace EFMatFlanker
{
    public class EFMatFlankerPracticeTaskBuilder : EFMatFlankerAssessmentTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            var builder = base.BaseBuilder();
            
            // The inherited BaseBuilder has already set _taskConfig.dataset through this class's
            // UseDataset, so this count is the practice dataset's trial count.
            var datasetCount = _taskConfig.dataset.Count;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(datasetCount));
        
            return builder;
        }
        
        protected override GeneralTask UseTask() { return new EFMatFlankerPracticeTask(); }

        protected override GeneralTaskResponseView UseResponseView() { return new EFMatFlankerPracticeResponseView(); }

        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource)
        {
            return dataSource.DatasetWithKey("practice");
        }

        protected override GeneralTaskView UseStimulusView()
        {
            // The practice stimulus view receives practiceFeedbackElements; the remedial builder
            // inherits this view unchanged.
            return new EFMatFlankerPracticeStimulusView
            {
                practiceFeedbackElements = _viewElements.practiceFeedbackElements
            };
        }

        protected override ITaskActivity UseTaskIntro() { return new MockTrialActivityIntro(); }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            // This is the assessment builder's mock-trial intro with a practice title, an empty
            // button label and a zero auto-play delay.
            return new MockTrialActivityIntroConfig 
            {
                infoViewConfig = new EFMatInfoViewConfig
                {
                    title = "Your turn to practice!",
                    body = "Tap on the button that is pointing in the same direction as the middle arrow.",
                    tip = "Try to answer before the arrows go away.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatFlankerMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements),
            };
        }

        protected override ITaskView UseTaskIntroView() { return new MockTrialActivityIntroView(); }

        protected override ITaskViewElements UseTaskIntroViewElements() { return _viewElements.introViewElements; }
    }
}
