/*
 * Fills the hooks of EFMatRuleSwitchRemedialTaskBuilder for color remedial: a remedial task, the
 * color_remedial dataset, and a retry intro with a Colors mock trial. In the full run built by
 * EFMatRuleSwitchTasks it comes directly after color practice, and only when color practice is
 * enabled.
 */
using EFMat;
using EFMatCongruency;
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchRemedialColorsTaskBuilder : EFMatRuleSwitchRemedialTaskBuilder
    {
        protected override GeneralTask UseTask()
        {
            return new EFMatRuleSwitchRemedialTask();
        }

        /// <summary>
        /// Uses the remedial color dataset, kept separate from the color_practice items the
        /// preceding practice task draws on.
        /// </summary>
        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource)
        {
            return dataSource.DatasetWithKey("color_remedial");
        }

        /// <summary>
        /// Same intro settings as color practice, but with a retry title in front of the
        /// color-matching instruction.
        /// </summary>
        protected override TaskPattern.ITaskActivityConfig UseTaskIntroConfig()
        {
            return new EFMat.MockTrialActivityIntroConfig
            {
                infoViewConfig = new EFMatInfoViewConfig
                {
                    title = "Let’s try this again",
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
