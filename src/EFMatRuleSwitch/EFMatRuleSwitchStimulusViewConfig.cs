using System.Linq;
using EFMat;
using EFMatCongruency;
using KAUI;
using KAUtil;
using TaskPattern;
using UnityEngine;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// View config for the RuleSwitch stimulus view.
    /// Inherits from EFMatCongruencyStimulusViewConfig. 
    /// </summary>
    public class EFMatRuleSwitchStimulusViewConfig : EFMatCongruencyStimulusViewConfig
    {
        public EFMatRuleSwitchTimingConfig          ruleSwitchTimingConfig;
        public EFMatCongruencyStimulusSet           stimulusSet;
        public EFMatCongruencyItemConfig            stimConfig;
        /// <summary>
        /// Vertical shift in local units, applied once by the stimulus view on its first
        /// PreparePresent; 50 moves it up by 50.
        /// </summary>
        public double stimSeparation;
        
        //For stimuli that are letters/numbers
        public EFMatRuleSwitchItemConfig            letterNumberStimConfig;
        /// <summary>
        /// Marks stimuli as letters/numbers, which use letterNumberStimConfig.
        /// </summary>
        public bool usingLetterNumber = false;
        
        public double preTaskTime;
    }
}
