/*
 * Builds color practice. It inherits the practice builder, and through it the assessment
 * BaseBuilder pipeline and the practice stimulus view with feedback, then replaces the task,
 * dataset key and intro. Because BaseBuilder calls UseDataset, the color_practice dataset drives
 * the item configurator config and the algorithm's item count.
 */
using EFMat;
using EFMatCongruency;
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchPracticeColorsTaskBuilder : EFMatRuleSwitchPracticeTaskBuilder
    {
        /// <summary>
        /// Returns a single-rule practice task, in place of the mixed practice task the parent
        /// returns.
        /// </summary>
        protected override GeneralTask UseTask()
        {
            return new EFMatRuleSwitchPracticeSingleTask();
        }

        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource)
        {
            return dataSource.DatasetWithKey("color_practice");
        }

        /// <summary>
        /// Practice intro with a Colors mock trial, matching the color-only dataset; all other
        /// intro settings are the same as mixed practice.
        /// </summary>
        protected override TaskPattern.ITaskActivityConfig UseTaskIntroConfig()
        {
            return new EFMat.MockTrialActivityIntroConfig
            {
                // SplashView
                infoViewConfig = new EFMatInfoViewConfig
                {
                    title = "Color Practice",
                    body = "Tap on the matching color.",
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
