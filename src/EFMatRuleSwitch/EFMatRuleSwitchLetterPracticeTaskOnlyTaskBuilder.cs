/*
 * Task-only builder that runs rule-switch practice on the letter practice dataset. It supplies no
 * task intro, because all four intro factories return null; everything else comes from
 * EFMatRuleSwitchPracticeTaskBuilder.
 */
using EFMatCongruency;
using TaskPattern;

namespace EFMatRuleSwitch
{

    public class EFMatRuleSwitchLetterPracticeTaskOnlyTaskBuilder : EFMatRuleSwitchPracticeTaskBuilder
    {

        /// <summary>
        /// Replaces the inherited dataset choice with a lookup by key in the data source.
        /// </summary>
        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource)
        {
            return dataSource.DatasetWithKey("letter_practice");
        }

        #region Task Intro

        protected override ITaskActivity UseTaskIntro()
        {
            return null;
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return null;
        }

        protected override ITaskView UseTaskIntroView()
        {
            return null;
        }

        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            return null;
        }

        #endregion

    }

}
