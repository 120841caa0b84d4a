/*
 * Configures the tutorial step: an EFMatRuleSwitchTutorialTask with tutorial stimulus and response
 * views, no responder and no task view, and an intro activity that plays a mock trial before the
 * task. Its intro config is assembled from four virtual hooks: mock-trial type, title, body and
 * view elements. Subclasses such as the shape tutorial change the tutorial by overriding those
 * alone; the defaults describe the mixed color-and-shape rule.
 */
using UnityEngine;
using TaskPattern;
using EFMat;
using EFMatCongruency;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchTutorialTaskBuilder : EFMatRuleSwitchBaseTaskBuilder
    {
        /// <summary>
        /// Extends the base builder with the task config and a sequence algorithm config with set
        /// size zero, then returns that same builder.
        /// </summary>
        protected override GeneralTaskBuilder BaseBuilder() {
			var b = base.BaseBuilder();
			b.SetTaskConfig(_taskConfig);

			int setSize = 0;
			b.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(setSize));

			return b;
		}

        protected override GeneralTask UseTask() {
			return new EFMatRuleSwitchTutorialTask();
		}
		protected override GeneralTaskView UseTaskView() {
			return null;
		}
		protected override GeneralTaskView UseStimulusView() {
			return new EFMatTutorialStimulusView();
		}
		protected override GeneralTaskResponseView UseResponseView() {
			return new EFMatTutorialResponseView();
		}
		protected override GeneralTaskResponder UseResponder() {
			return null;
		}
		protected override ITaskViewElements UseTaskViewElements() {
			return _viewElements.tutorialViewElements;
		}
		/// <summary>
		/// Stimulus and response elements are taken from taskViewElements, while the tutorial's own
		/// elements serve as the overall task view elements.
		/// </summary>
		protected override ITaskViewElements UseStimulusViewElements() {
			return _viewElements.taskViewElements.stimulusViewElements;
		}
		protected override ITaskViewElements UseResponseViewElements() {
			return _viewElements.taskViewElements.responseViewElements;
		}
		protected override ITaskActivity UseTaskIntro() {
			return new MockTrialActivityIntro();
		}
		/// <summary>
		/// Unlike the splash and assessment intros, the info view sets autoContinueAfterDelay to
		/// false. The config also adds an EFMatRuleSwitchMockTrialActivityProvider alongside the
		/// mock trial provider.
		/// </summary>
		protected override ITaskActivityConfig UseTaskIntroConfig() {
			return new MockTrialActivityIntroConfig {
				infoViewConfig = new EFMatInfoViewConfig {
                    title = TutorialTitle(),
                    body = TutorialBody(),
					buttonLabel = "Let's Go!",
                    autoContinueAfterDelay = false
				},
				waitForClickToBegin = false,
				autoPlayDelay = 0.0f,
				activityControlsUFO = true,
				activityViewElements = TutorialElements(),
				mockTrialProvider = new EFMatRuleSwitchMockTrialProvider()
										.SetViewElements(_viewElements.mockTrialViewElements)
										.SetConfig( new EFMatRuleSwitchMockTrialViewConfig{
											mockTrialType = UseMockTrialType()
										}),
				activityProvider = new EFMatRuleSwitchMockTrialActivityProvider()
			};
		}
		protected override ITaskView UseTaskIntroView() {
			return new MockTrialActivityIntroView();
		}
		protected override ITaskViewElements UseTaskIntroViewElements() {
			return _viewElements.introViewElements;
		}

		protected virtual EFMatRuleSwitchMockTrialViewConfig.MockTrialType UseMockTrialType() {
			return EFMatRuleSwitchMockTrialViewConfig.MockTrialType.Mixed;
		}
        protected virtual string TutorialTitle() { return "Tutorial"; }
		protected virtual string TutorialBody() { return "Watch out, the rules will change now! Sometimes you will match by color and other times by shape."; }
		protected virtual EFMatTroActivityViewElements TutorialElements() { return _viewElements.mockTrialTutorialViewElements; }
    }
}
