/*
 * Configures the opening splash step: an EFMatSplashTask with no task, stimulus or response view
 * and no responder, so the step consists of its intro alone. The intro is a
 * MockTrialSplashActivityIntro shown with the splash view elements and a "Let's Go!" button.
 */
using UnityEngine;
using TaskPattern;
using EFMat;
using EFMatCongruency;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchSplashTaskBuilder : EFMatRuleSwitchBaseTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder() {
			var b = base.BaseBuilder();
			b.SetTaskConfig(_taskConfig);

			// The builder from the base is extended with the task config and a sequence algorithm
			// config of set size zero. Both calls act on the same builder, which is then returned.
			int setSize = 0;
			b.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(setSize));

			return b;
		}

        protected override GeneralTask UseTask() {
			return new EFMatSplashTask();
		}
		protected override GeneralTaskView UseTaskView() {
			return null;
		}
		protected override GeneralTaskView UseStimulusView() {
			return null;
		}
		protected override GeneralTaskResponseView UseResponseView() {
			return null;
		}
		protected override GeneralTaskResponder UseResponder() {
			return null;
		}
		protected override ITaskViewElements UseTaskViewElements() {
			return _viewElements.tutorialViewElements;
		}
		protected override ITaskActivity UseTaskIntro() {
			return new MockTrialSplashActivityIntro();
		}
		/// <summary>
		/// Unlike the other builders' intros, the mock trial provider here gets view elements but
		/// no SetConfig call, so no mock-trial type is chosen.
		/// </summary>
		protected override ITaskActivityConfig UseTaskIntroConfig() {
			return new MockTrialActivityIntroConfig {
				infoViewConfig = new EFMatInfoViewConfig {
					title = "RuleSwitch",
					body = "...",
					buttonLabel = "Let's Go!"
				},
				waitForClickToBegin = false,
				autoPlayDelay = 0.0f,
				activityControlsUFO = true,
				activityViewElements = _viewElements.mockTrialSplashViewElements,
				mockTrialProvider = new EFMatRuleSwitchMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements)
			};
		}
		protected override ITaskView UseTaskIntroView() {
			return new MockTrialActivityIntroView();
		}
		protected override ITaskViewElements UseTaskIntroViewElements() {
			return _viewElements.introViewElements;
		}
    }
}
