/*
 * Builds mixed practice. It keeps the assessment's BaseBuilder pipeline, so the mixed_practice
 * dataset returned here feeds the item configurator config and the algorithm size. In place of the
 * assessment parts it supplies a mixed practice task, a practice stimulus view with feedback
 * elements, and a practice intro. The color and shape practice builders derive from it; they
 * replace the task, dataset and intro but keep this stimulus view.
 */
using CoreSequence;
using EFMat;
using EFMatCongruency;
using Stimuli;
using TaskPattern;
using ITaskActivityConfig = TaskPattern.ITaskActivityConfig;
using ITaskView = TaskPattern.ITaskView;
using ITaskViewElements = TaskPattern.ITaskViewElements;


namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchPracticeTaskBuilder : EFMatRuleSwitchAssessmentTaskBuilder
    {
        /// <summary>
        /// Returns the assessment builder as is; the practice-specific parts arrive through the Use
        /// overrides below.
        /// </summary>
        protected override GeneralTaskBuilder BaseBuilder()
        {
            GeneralTaskBuilder builder = base.BaseBuilder();
            return builder;
        }

        protected override GeneralTask UseTask()
        {
            return new EFMatRuleSwitchPracticeMixedTask();
        }

        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource)
        {
            return dataSource.DatasetWithKey("mixed_practice");
        }

        protected override GeneralTaskView UseStimulusView()
        {
            
            // Gives the practice stimulus view the shared practiceFeedbackElements. Neither
            // practice subclass overrides this method, so both inherit the feedback view.
            return new EFMatRuleSwitchPracticeStimulusView
            {
                practiceFeedbackElements = _viewElements.practiceFeedbackElements
            };
        }

        /// <summary>
        /// Same mixed intro text and Mixed mock trial as the assessment, under a Mixed title.
        /// </summary>
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return new EFMat.MockTrialActivityIntroConfig
            {
                infoViewConfig = new EFMat.EFMatInfoViewConfig
                {
                    title = "Mixed",
                    body = "Watch out, the rules will change now! Sometimes you will match by color and other times by shape. Be fast and accurate.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatRuleSwitchMockTrialProvider()
                    .SetViewElements(_viewElements.mockTrialViewElements)
                    .SetConfig(new EFMatRuleSwitchMockTrialViewConfig
                    {
                        mockTrialType = EFMatRuleSwitchMockTrialViewConfig.MockTrialType.Mixed
                    })
            };
        }


        protected override ITaskView UseTaskIntroView()
        {
            return new MockTrialActivityIntroView();
        }

        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            return _viewElements.introViewElements;
        }




    }
}
