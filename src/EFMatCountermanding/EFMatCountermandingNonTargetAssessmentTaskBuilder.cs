/*
 * Builds the nontarget-only assessment. It reuses the mixed assessment BuildTask as is and swaps
 * in the "nontargetassessment" dataset. Its intro states only the blue-alien, opposite-side rule
 * and runs a Nontarget mock trial.
 */
using EFMat;
using EFMatCongruency;
using TaskPattern;
using UnityEngine;

namespace EFMatCountermanding
{
    public class EFMatCountermandingNonTargetAssessmentTaskBuilder : EFMatCountermandingAssessmentTaskBuilder
    {
        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
            return dataSource.DatasetWithKey("nontargetassessment");
        }
        /// <summary>
        /// The intro settings match the parent's except for the text and the Nontarget mock trial
        /// type. A change to the shared settings has to be repeated in every builder that copies
        /// this block.
        /// </summary>
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return new MockTrialActivityIntroConfig()
            {
                infoViewConfig = new EFMatInfoViewConfig() {
                    title = "Blue Alien Game",
                    body = "Tap on the opposite side. Be fast and accurate.",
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
