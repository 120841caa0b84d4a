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
    /// Config for the response view.
    /// Inherits from EFMatCongruencyResponseViewConfig.
    /// </summary>
    public class EFMatRuleSwitchResponseViewConfig : EFMatCongruencyResponseViewConfig
    {
        /// <summary>
        /// Default cue time in seconds.
        /// </summary>
        public float                                cueTime = 0.5f;

        /// <summary>
        /// Passed to the response item presenter on every PreparePresent.
        /// </summary>
        public EFMatRuleSwitchTimingConfig          timingConfig;
        public EFMatCongruencyStimulusSet           stimulusSet;
        public EFMatCongruencyItemConfig            responseAConfig;
        public EFMatCongruencyItemConfig            responseBConfig;
        
        //If responses are letter/numbers, these info will be used in a separate ResponseItem subview
        public bool                                 usingLetterNumber = false;
        
        //Viewport anchoring info:
        //Scaling
        public float panelScale;
        //Offsets - offset down/up/left/right after the images were positioned - this allows the same code to position all
        //images bottom left/right and not have to worry about the positioning of the images within the gameScreen
        public float offsetAX = 0f;
        public float offsetAY = 0f;
        /// <summary>
        /// Offsets are added in world units after placing a button at its corner. Positive X moves
        /// either button right, so a negative offsetBX pulls B further in from the right edge.
        /// </summary>
        public float offsetBX = 0f;
        public float offsetBY = 0f;
    }
}
