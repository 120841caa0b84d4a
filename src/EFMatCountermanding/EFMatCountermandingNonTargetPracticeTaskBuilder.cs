/*
 * Builds nontarget practice. It inherits the practice feedback stimulus view and the assessment
 * BuildTask through the practice builder. It loads "nontargetpractice" and runs
 * EFMatCountermandingPracticeSingleTask in place of the parent's mixed practice task.
 */
using EFMat;
using EFMatCongruency;
using TaskPattern;
using UnityEngine;


namespace EFMatCountermanding
{
    public class EFMatCountermandingNonTargetPracticeTaskBuilder : EFMatCountermandingPracticeTaskBuilder
    {
        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
            return dataSource.DatasetWithKey("nontargetpractice");
        }
        /// <summary>
        /// Replaces the parent's EFMatCountermandingPracticeMixedTask. This is the only task-type
        /// difference from mixed practice.
        /// </summary>
        protected override GeneralTask UseTask() { return new EFMatCountermandingPracticeSingleTask(); }
        /// <summary>
        /// The intro shows a Nontarget mock trial with the same no-click, zero-delay settings the
        /// other countermanding intros use.
        /// </summary>
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return new MockTrialActivityIntroConfig()
            {
                infoViewConfig = new EFMatInfoViewConfig() {
                    title = "Your turn to practice.",
                    body = "Tap on the opposite side.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatCountermandingMockTrialProvider()
                .SetViewElements(_viewElements.mockTrialViewElements)
                .SetConfig(new EFMatCountermandingMockTrialViewConfig() {
                    mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Nontarget
                })
            };
        }
    }
}
