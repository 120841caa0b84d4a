/*
 * Builds mixed practice on top of the assessment builder. It swaps in the "mixedpractice" dataset,
 * EFMatCountermandingPracticeMixedTask and a stimulus view that carries practice feedback
 * elements. The intro shows both rules with a Mixed mock trial. The remedial and nontarget
 * practice builders derive from this class and inherit the feedback stimulus view.
 */
using EFMat;
using EFMatCongruency;
using TaskPattern;
using UnityEngine;

namespace EFMatCountermanding
{
    public class EFMatCountermandingPracticeTaskBuilder : EFMatCountermandingAssessmentTaskBuilder
    {

        /// <summary>
        /// Returns the inherited builder unchanged.
        /// </summary>
        protected override GeneralTaskBuilder BaseBuilder() {
            return base.BaseBuilder();
        }

        protected override GeneralTask UseTask() { return new EFMatCountermandingPracticeMixedTask(); }
        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
            return dataSource.DatasetWithKey("mixedpractice");
        }

        /// <summary>
        /// The practice stimulus view gets _viewElements.practiceFeedbackElements at construction.
        /// Every builder derived from this one inherits that view.
        /// </summary>
        protected override GeneralTaskView UseStimulusView() { return new EFMatCountermandingPracticeStimulusView() {practiceFeedbackElements = _viewElements.practiceFeedbackElements}; }

        /// <summary>
        /// Returns the same intro activity type as the assessment builder.
        /// </summary>
        protected override ITaskActivity UseTaskIntro() { return new MockTrialActivityIntro(); }
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return new MockTrialActivityIntroConfig()
            {
                infoViewConfig = new EFMatInfoViewConfig() {
                    title = "Your turn to practice.",
                    body = "If you see a yellow alien, tap on the same side. If you see a blue alien, tap on the opposite side.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatCountermandingMockTrialProvider()
                .SetViewElements(_viewElements.mockTrialViewElements)
                .SetConfig(new EFMatCountermandingMockTrialViewConfig() {
                    mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Mixed
                })
            };
        }
    }
}
