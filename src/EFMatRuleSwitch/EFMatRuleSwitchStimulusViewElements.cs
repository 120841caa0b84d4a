using System.Linq;
using Coffee.UIExtensions;
using EFMatCongruency;
using KAUI;
using KAUtil;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// View elements for the RuleSwitch stimulus.
    /// Inherits from EFMatCongruencyStimulusViewElements.
    /// </summary>
    public class EFMatRuleSwitchStimulusViewElements : EFMatCongruencyStimulusViewElements
    {

        /// <summary>
        /// Handed to the stimulus item presenter on every PreparePresent.
        /// </summary>
        public EFMatRuleSwitchStimulusItemViewElements   stimViewElements;
        
        public EFMatRuleSwitchStimulusViewElements()
        {
        }
    }
}
