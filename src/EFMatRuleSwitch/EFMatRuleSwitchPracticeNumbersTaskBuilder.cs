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
    /// A builder for practice tasks for numbers.
    /// Inherits from EFMatRuleSwitchPracticeTaskBuilder.
    /// Builds tasks of type EFMatRuleSwitchPracticeSingleTask using the "number_practice" dataset.
    /// </summary>
    public class EFMatRuleSwitchPracticeNumbersTaskBuilder : EFMatRuleSwitchPracticeTaskBuilder
    {
        /// <summary>
        /// Numbers practice reuses the single-trial task, so the single-trial error limit decides
        /// the retry.
        /// </summary>
        protected override TaskPattern.GeneralTask UseTask() //How to specify which practice task to use
        {
            return new EFMatRuleSwitchPracticeSingleTask();
        }

        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource)
        {
            // Practice items come from the "number_practice" entry of the data source.
            return dataSource.DatasetWithKey("number_practice");
        }

        protected override TaskPattern.ITaskActivity UseTaskIntro()
        {
            // Only the intro activity is nulled here; the intro config, view and elements come
            // from the base builder.
            return null;
        }
    }
}
