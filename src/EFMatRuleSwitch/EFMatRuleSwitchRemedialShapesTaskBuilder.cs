/*
 * Configures the shape-only remedial step. It keeps the remedial task type of its parent and draws
 * its trials from the shape_remedial dataset. It opens with an intro that shows a retry message
 * and a Shapes-type mock trial. The intro starts without waiting for a click and with zero
 * auto-play delay, and its mock trial provider uses the shared mock-trial view elements.
 */
using UnityEngine;
using TaskPattern;
using EFMat;
using EFMatCongruency;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchRemedialShapesTaskBuilder : EFMatRuleSwitchRemedialTaskBuilder
    {
		protected override TaskPattern.GeneralTask UseTask() {
			return new EFMatRuleSwitchRemedialTask();
		}
        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
			return dataSource.DatasetWithKey("shape_remedial");
		}
		protected override ITaskActivityConfig UseTaskIntroConfig() {
            return new MockTrialActivityIntroConfig {
                infoViewConfig = new EFMatInfoViewConfig {
                    title = "Let’s try this again",
                    body = "Tap on the matching shape.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0.0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatRuleSwitchMockTrialProvider()
                                        .SetViewElements(_viewElements.mockTrialViewElements)
                                        .SetConfig(new EFMatRuleSwitchMockTrialViewConfig{
                                            mockTrialType = EFMatRuleSwitchMockTrialViewConfig.MockTrialType.Shapes
                                        })
            };
        }
    }
}
