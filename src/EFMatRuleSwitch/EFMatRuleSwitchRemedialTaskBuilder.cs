/*
 * Configures the mixed remedial step on top of the practice builder. The task becomes an
 * EFMatRuleSwitchRemedialTask, trials come from the mixed_remedial dataset, and the intro warns
 * that the matching rule will switch between color and shape.
 */
using UnityEngine;
using TaskPattern;
using EFMat;
using EFMatCongruency;
using Tobii.Research;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchRemedialTaskBuilder : EFMatRuleSwitchPracticeTaskBuilder
    {
		protected override TaskPattern.GeneralTask UseTask() {
			return new EFMatRuleSwitchRemedialTask();
		}
        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
			return dataSource.DatasetWithKey("mixed_remedial");
		}
		/// <summary>
		/// The intro starts at once, with no click and zero auto-play delay, and has an empty
		/// button label. Its mock trial is the Mixed type, which matches the rule-switch warning in
		/// the body text.
		/// </summary>
		protected override ITaskActivityConfig UseTaskIntroConfig() {
            return new MockTrialActivityIntroConfig {
                infoViewConfig = new EFMatInfoViewConfig {
                    title = "Let’s try this again",
                    body = "Watch out, the rules will change now! Sometimes you will match by color and other times by shape. Be fast and accurate.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0.0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatRuleSwitchMockTrialProvider()
                                        .SetViewElements(_viewElements.mockTrialViewElements)
                                        .SetConfig(new EFMatRuleSwitchMockTrialViewConfig{
                                            mockTrialType = EFMatRuleSwitchMockTrialViewConfig.MockTrialType.Mixed
                                        })
            };
        }
    }
}
