using EFMat;
using EFMatCongruency;
using KAUI;
using KAUtil;
using TaskPattern;
using UnityEngine;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// View Config for an indvidual response item (in main view) or response subview.
    /// Implents the ITaskViewConfig protocol.
    /// </summary>
    public class EFMatRuleSwitchResponseItemViewConfig : ITaskViewConfig
    {
        //SHAPE
        public Sprite                       sprite;
        /// <summary>
        /// Used only when usingLetterNumber is false; it is also the base colour that ShowSelected
        /// darkens from.
        /// </summary>
        public Color                        color;
        
        public EFMatRuleSwitchTimingConfig  ruleSwitchTimingConfig;
        
        //LETTER NUMBER RESPONSE
        //If using letter numbers, boolean is true and the string is evaluated in 
        //the response item presenter to determine the config
        public bool                         usingLetterNumber = false;
        /// <summary>
        /// Shown as is in the item's text; the presenter substitutes "undefined" when both response
        /// strings are empty.
        /// </summary>
        public string                       letterNumberResponse;

    }
}
