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
    /// A practice task generator of mixed trails.
    /// Inherits from EFMatRuleSwitchPracticeTask.
    /// </summary>
    public class EFMatRuleSwitchPracticeMixedTask: EFMatRuleSwitchPracticeTask
    {
     
        /// <summary>
        /// Mixed practice uses its own limit. The test is inclusive: with a limit of 3 the third
        /// miss flags a retry, and a limit of 0 flags it even with no misses.
        /// </summary>
        protected override bool FailedPractice()
        {
            int repeats = _taskConfig.mixedPracticeErrorsForRemedial;
            return PracticeMissCount() >= repeats;
        }
    


    }
}
