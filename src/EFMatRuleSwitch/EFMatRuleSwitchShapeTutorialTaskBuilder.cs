/*
 * Turns the general rule-switch tutorial into a shape-only one by overriding only the hooks its
 * intro config reads: Shapes as the mock-trial type, a shape-matching body text and the shape
 * tutorial view elements.
 */
using UnityEngine;

using TaskPattern;
using EFMat;
using EFMatCongruency;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchShapeTutorialTaskBuilder : EFMatRuleSwitchTutorialTaskBuilder
    {
        protected override EFMatRuleSwitchMockTrialViewConfig.MockTrialType UseMockTrialType() {
			return EFMatRuleSwitchMockTrialViewConfig.MockTrialType.Shapes;
		}
        protected override string TutorialTitle() { return "Tutorial"; }
		protected override string TutorialBody() { return "Tap on the matching shape."; }
		protected override EFMatTroActivityViewElements TutorialElements() { return _viewElements.mockTrialTutorialShapeViewElements; }
    }
}
