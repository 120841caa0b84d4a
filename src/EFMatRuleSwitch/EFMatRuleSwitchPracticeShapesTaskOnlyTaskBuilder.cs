/*
 * Task-only builder for shape practice. It swaps in EFMatRuleSwitchPracticeSingleTask as the task
 * and loads the dataset keyed shape_practice. It supplies no task intro, because all four intro
 * factories return null; the other parts come from EFMatRuleSwitchPracticeTaskBuilder.
 */
using EFMatCongruency;
using TaskPattern;

namespace EFMatRuleSwitch
{

    public class EFMatRuleSwitchPracticeShapesTaskOnlyTaskBuilder : EFMatRuleSwitchPracticeTaskBuilder
    {

        /// <summary>
        /// Replaces the task type that the practice builder would otherwise create.
        /// </summary>
        protected override GeneralTask UseTask()
        {
            return new EFMatRuleSwitchPracticeSingleTask();
        }

        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource)
        {
            return dataSource.DatasetWithKey("shape_practice");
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
