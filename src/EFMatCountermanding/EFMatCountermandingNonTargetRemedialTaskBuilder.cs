/*
 * Builds nontarget remedial. It derives from the mixed remedial builder, so it keeps the practice
 * feedback stimulus view, and it replaces the dataset with "nontargetremedial" and the intro with
 * a blue-alien-only retry message.
 */
using EFMat;
using EFMatCongruency;
using TaskPattern;
using UnityEngine;


namespace EFMatCountermanding
{
    public class EFMatCountermandingNonTargetRemedialTaskBuilder : EFMatCountermandingRemedialTaskBuilder
    {
        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
            return dataSource.DatasetWithKey("nontargetremedial");
        }
        /// <summary>
        /// Returns the same task type as the parent remedial builder.
        /// </summary>
        protected override GeneralTask UseTask() { return new EFMatCountermandingRemedialTask(); }
        /// <summary>
        /// Only the title, body and Nontarget mock trial type differ from the mixed remedial intro.
        /// </summary>
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return new MockTrialActivityIntroConfig()
            {
                infoViewConfig = new EFMatInfoViewConfig() {
                    title = "Let's try again!",
                    body = "When you see a blue alien, tap the button on the other side of the alien before time runs out.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatCountermandingMockTrialProvider()
                .SetViewElements(_viewElements.mockTrialViewElements)
                .SetConfig(new EFMatCountermandingMockTrialViewConfig() {
                    mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Nontarget
                })
            };
        }
    }
}
