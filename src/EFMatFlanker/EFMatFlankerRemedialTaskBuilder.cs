/*
 * Remedial variant of the practice builder that swaps in a remedial task and an intro with a retry
 * title. Dataset choice, algorithm setup, views and feedback elements are all inherited from the
 * practice builder.
 */
using TaskPattern;
using Stimuli;
using EFMat;
using EFMatCongruency;
using EFMatSoftwareTutorial;

namespace EFMatFlanker
{
    public class EFMatFlankerRemedialTaskBuilder : EFMatFlankerPracticeTaskBuilder
    {        
        protected override GeneralTask UseTask() { return new EFMatFlankerRemedialTask(); }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            // Only the title differs from the practice intro; the body, tip and timing settings
            // are the same.
            return new MockTrialActivityIntroConfig 
            {
                infoViewConfig = new EFMatInfoViewConfig
                {
                    title = "Let’s try this again",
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
    }
}
