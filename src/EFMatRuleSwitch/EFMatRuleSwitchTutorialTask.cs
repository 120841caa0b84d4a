using System.Linq;
using EFMat;
using EFMatCongruency;
using KAUI;
using KAUtil;
using Unity.Entities;
using UnityEngine;
using EFMatUIMessage = KAUI.EFMatUIMessage<EFMat.EFMatAppMessageSubject>;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// Chains together the views from the RuleSwitch tutorial.
    /// Inherits from EFMatTutorialTask.
    /// </summary>
    public class EFMatRuleSwitchTutorialTask : EFMatTutorialTask
    {
        /// <summary>
        /// Overridden as a no-op, so no logger finalization runs for the tutorial task.
        /// </summary>
        protected override void FinalizeLoggers()
        {
            //do nothing
        }
    }
}
