/*
 * Remedial builder variant without a task intro: all four intro factories return null. The
 * dataset, task and views stay as EFMatRuleSwitchRemedialTaskBuilder provides them.
 */
using EFMatCongruency;
using TaskPattern;

namespace EFMatRuleSwitch
{

    public class EFMatRuleSwitchRemedialTaskOnlyTaskBuilder : EFMatRuleSwitchRemedialTaskBuilder
    {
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
