/*
 * Groups the scene references that the rule-switch tutorial view repaints: its stimulus and
 * response elements, plus the stimulus set it takes shapes and colors from.
 */
using System.Linq;
using EFMat;
using EFMatCongruency;
using KAUI;
using KAUtil;
using TaskPattern;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// View elements for the RuleSwitch Tutorial.
    /// Inherits from EFMatTutorialViewElements.
    /// </summary>
    public class EFMatRuleSwitchTutorialViewElements : EFMatTutorialViewElements
    {
        public EFMatRuleSwitchStimulusViewElements  stimulusViewElements;
        public EFMatRuleSwitchResponseViewElements  responseViewElements;

        public EFMatCongruencyStimulusSet           stimulusSet;
    }
}
