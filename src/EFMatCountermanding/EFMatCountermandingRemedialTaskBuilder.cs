/*
 * Builds mixed remedial. It inherits the practice feedback view from the practice builder and
 * switches to EFMatCountermandingRemedialTask, the "mixedremedial" dataset and a longer
 * restatement of both rules in the intro. The nontarget remedial builder derives from this class.
 */
using EFMat;
using EFMatCongruency;
using TaskPattern;
using UnityEngine;


namespace EFMatCountermanding
{
    public class EFMatCountermandingRemedialTaskBuilder : EFMatCountermandingPracticeTaskBuilder
    {
        /// <summary>
        /// Replaces the practice task type. The nontarget remedial subclass returns this same type.
        /// </summary>
        protected override GeneralTask UseTask() { return new EFMatCountermandingRemedialTask(); }
        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
            return dataSource.DatasetWithKey("mixedremedial");
        }
    
        /// <summary>
        /// Only the text differs from the practice intro; the mock trial stays Mixed.
        /// </summary>
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return new MockTrialActivityIntroConfig()
            {
                infoViewConfig = new EFMatInfoViewConfig() {
                    title = "Let's try again!",
                    body = "If you see a yellow alien, tap the button on the same side as the yellow alien, but if you see a blue alien, tap the button on the other side of the blue alien.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatCountermandingMockTrialProvider()
                .SetViewElements(_viewElements.mockTrialViewElements)
                .SetConfig(new EFMatCountermandingMockTrialViewConfig() {
                    mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Mixed
                })
            };
        }
    }    
}
