using System.Linq;
using EFMat;
using EFMatCongruency;
using KAUI;
using KAUtil;
using RelentlessScripting.UI;
using TaskPattern;
using UnityEngine;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// A builder for practice tasks for letters.
    /// Inherits from EFMatRuleSwitchPracticeTaskBuilder.
    /// Builds tasks of type EFMatRuleSwitchPracticeSingleTask using the "letter_practice" dataset.
    /// </summary>
    public class EFMatRuleSwitchPracticeLettersTaskBuilder : EFMatRuleSwitchPracticeTaskBuilder
    {
        /// <summary>
        /// Each letters practice run gets a fresh EFMatRuleSwitchPracticeSingleTask, so its miss
        /// count starts at zero and the single-trial error limit applies.
        /// </summary>
        protected override TaskPattern.GeneralTask UseTask() //How to specify which practice task to use
        {
            return new EFMatRuleSwitchPracticeSingleTask();
        }

        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource)
        {
            // Practice items come from the "letter_practice" entry of the data source.
            return dataSource.DatasetWithKey("letter_practice");
        }

        protected override TaskPattern.ITaskActivity UseTaskIntro()
        {
            // This builder supplies no intro activity, and the intro config, view and view
            // elements below are null as well.
            return null;
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return null;
        }

        protected override TaskPattern.ITaskView UseTaskIntroView()
        {
            return null;
        }

        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            return null;
        }
    }
}
