/*
 * Configures the shape assessment step on top of the assessment builder. It changes only the
 * dataset, taking shape_assessment, and the intro shown before the trials.
 */
using UnityEngine;
using TaskPattern;
using EFMat;
using EFMatCongruency;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchShapeAssessmentTaskBuilder : EFMatRuleSwitchAssessmentTaskBuilder
    {
		protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
			return dataSource.DatasetWithKey("shape_assessment");
		}
		/// <summary>
		/// The intro asks the player to match shapes and starts immediately, without a click or
		/// auto-play delay. It attaches a mock trial provider whose config selects the Mixed
		/// mock-trial type.
		/// </summary>
		protected override ITaskActivityConfig UseTaskIntroConfig() {
            return new MockTrialActivityIntroConfig {
                infoViewConfig = new EFMatInfoViewConfig {
                    title = "Your turn!",
                    body = "Tap on the matching shape. Be fast and accurate.",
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
