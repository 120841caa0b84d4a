/*
 * Builds the color-only assessment by reusing the whole EFMatRuleSwitchAssessmentTaskBuilder
 * pipeline and changing only the dataset key and the intro. The item configurator, loggers and
 * accumulator therefore still follow the config's stimType.
 */
using EFMat;
using EFMatCongruency;

namespace EFMatRuleSwitch
{

    public class EFMatRuleSwitchColorAssessmentTaskBuilder : EFMatRuleSwitchAssessmentTaskBuilder
    {
        /// <summary>
        /// BaseBuilder calls this virtual method, so the color_assessment dataset also sets the
        /// item count the algorithm config receives.
        /// </summary>
        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource)
        {
            return dataSource.DatasetWithKey("color_assessment");
        }

        /// <summary>
        /// Uses the same intro settings as the mixed assessment, but with color-matching text and a
        /// Colors mock trial.
        /// </summary>
        protected override TaskPattern.ITaskActivityConfig UseTaskIntroConfig()
        {
            return new MockTrialActivityIntroConfig
            {
                // SplashView
                infoViewConfig = new EFMatInfoViewConfig
                {
                    title = "Your turn!",
                    body = "Tap on the matching color. Be fast and accurate.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatRuleSwitchMockTrialProvider()
                    .SetViewElements(_viewElements.mockTrialViewElements)
                    .SetConfig(new EFMatRuleSwitchMockTrialViewConfig
                    {
                        mockTrialType = EFMatRuleSwitchMockTrialViewConfig.MockTrialType.Colors
                    })
            };
        }
    }
}
