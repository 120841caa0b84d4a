/*
 * Task-only builder for color remedial runs. It creates EFMatRuleSwitchRemedialTask as the task
 * and loads the dataset keyed color_remedial. It supplies no task intro, because all four intro
 * factories return null; the other parts come from EFMatRuleSwitchRemedialTaskBuilder.
 */
using EFMatCongruency;
using TaskPattern;

namespace EFMatRuleSwitch
{

    public class EFMatRuleSwitchRemedialColorsTaskOnlyTaskBuilder : EFMatRuleSwitchRemedialTaskBuilder
    {

        /// <summary>
        /// Overrides the remedial builder's task factory to return EFMatRuleSwitchRemedialTask.
        /// </summary>
        protected override GeneralTask UseTask()
        {
            return new EFMatRuleSwitchRemedialTask();
        }

        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource)
        {
            return dataSource.DatasetWithKey("color_remedial");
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
