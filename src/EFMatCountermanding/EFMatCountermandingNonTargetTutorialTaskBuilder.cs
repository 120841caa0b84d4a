/*
 * Feeds the inherited tutorial builder the blue-alien title and body, a Nontarget mock trial
 * config and a tutorial element set.
 */
using EFMat;
using EFMatCongruency;
using TaskPattern;
using UnityEngine;

namespace EFMatCountermanding
{
    public class EFMatCountermandingNonTargetTutorialTaskBuilder : EFMatCountermandingTutorialTaskBuilder
    {
        protected override string TutorialTitle() { return "Blue Alien"; }
        protected override string TutorialBody() { return "Tap on the button that’s on the opposite side of the blue alien. I’ll show you"; }
        protected override EFMatCountermandingMockTrialViewConfig UseMockTrialViewConfig() {
            return new EFMatCountermandingMockTrialViewConfig() {
                mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Nontarget
            };
        }

        /// <summary>
        /// This is a hard cast, so it throws InvalidCastException if _viewElements is any other
        /// type. The nontarget tutorial uses the mockTrialIcongruentTutorialViewElements set.
        /// </summary>
        protected override EFMat.EFMatTroActivityViewElements TutorialElements() { return ((EFMatCountermandingTaskControllerViewElements)_viewElements).mockTrialIcongruentTutorialViewElements; }
    }
}
