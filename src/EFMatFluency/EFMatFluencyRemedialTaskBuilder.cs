using Stimuli;
using TaskPattern;
using UnityEngine;
using CircularQueue;
using CoreSequence;
using EFMat;

namespace EFMatFluency
{
    // AKA REMEDIAL
    // This is the same as the EFMatFluencyPracticeTaskBuilder, but with a different task and intro text, providing a remediation behavior.
    public class EFMatFluencyRemedialTaskBuilder : EFMatFluencyPracticeTaskBuilder
    {
        // Override to configure Task Construction
        protected override GeneralTask UseTask()
        {
            // Only the task type and intro title differ. Dataset, views and timer come from
            // practice, so remedial also uses the "practice" key.
            return new EFMatFluencyRemedialTask();
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            // Identical to the practice intro except for the title.
            return new MockTrialActivityIntroConfig
            {
                infoViewConfig = new EFMatInfoViewConfig {
                    title = "Let’s try this again",
                    body = "Quickly solve problems.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0.00f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatFluencyMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements)
            };
        }
    }

}
