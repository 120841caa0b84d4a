/*
 * Builds shape practice in parallel with the color practice builder. It keeps the parent practice
 * pipeline and stimulus view, and swaps in a single-rule task, the shape_practice dataset and a
 * shapes intro. The dataset chosen here also fixes the item configurator config and the algorithm
 * size through BaseBuilder.
 */
using EFMatCongruency;
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchPracticeShapesTaskBuilder : EFMatRuleSwitchPracticeTaskBuilder
    {
        /// <summary>
        /// Returns the same single-rule practice task type that color practice uses; only the
        /// dataset and intro differ between the two.
        /// </summary>
        protected override GeneralTask UseTask()
        {
            return new EFMatRuleSwitchPracticeSingleTask();
        }

        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource)
        {
            return dataSource.DatasetWithKey("shape_practice");
        }

        /// <summary>
        /// Shape-matching text and a Shapes mock trial; every other intro setting matches color
        /// practice.
        /// </summary>
        protected override TaskPattern.ITaskActivityConfig UseTaskIntroConfig()
        {
            return new EFMat.MockTrialActivityIntroConfig
            {
                // SplashView
                infoViewConfig = new EFMat.EFMatInfoViewConfig
                {
                    title = "Shapes Practice",
                    body = "Tap on the matching shape.",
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
                        mockTrialType = EFMatRuleSwitchMockTrialViewConfig.MockTrialType.Shapes
                    })
            };
        }
    }
}
