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
    /// A practice task generator for single trials.
    /// Inherits from EFMatRuleSwitchPracticeTask.
    /// </summary>
    public class EFMatRuleSwitchPracticeSingleTask: EFMatRuleSwitchPracticeTask
    {
        //When the practice tasks are completed, outputs failedPractice based on miss count
        protected override bool FailedPractice()
        {
            // Uses the single-trial limit instead of the mixed one. Reaching the limit exactly
            // already flags a retry, e.g. a limit of 2 fails on the second miss.
            int repeatS = _taskConfig.singlePracticeErrorsForRemedial;
            return PracticeMissCount() >= repeatS;
        }
    }
}
