/*
 * Fills the hooks of EFMatRuleSwitchTutorialTaskBuilder for the color tutorial: a Colors mock
 * trial, the tutorial title and body text, and the color tutorial view elements.
 */
using EFMat;
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchColorTutorialTaskBuilder : EFMatRuleSwitchTutorialTaskBuilder
    {
        protected override EFMatRuleSwitchMockTrialViewConfig.MockTrialType UseMockTrialType()
        {
            return EFMatRuleSwitchMockTrialViewConfig.MockTrialType.Colors;
        }

        protected override string TutorialTitle()
        {
            return "Tutorial";
        }

        protected override string TutorialBody()
        {
            return "Tap on the matching color.";
        }

        /// <summary>
        /// The color-specific tutorial elements come from the shared view elements.
        /// </summary>
        protected override EFMatTroActivityViewElements TutorialElements()
        {
            return _viewElements.mockTrialTutorialColorViewElements;
        }
    }
}
