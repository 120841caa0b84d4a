/*
 * Settings the response view reads: layout options, the trial's choices, feedback timing, keyboard
 * mapping, button alphas, feedback display, and switches for the submit, replay and skip
 * behaviour.
 */
using LetterEMDR.CoreLetterEMDR.Scripts.Core;
using NewMuri;
using JALVOTIA.Core;using CoreSimpleStimulusResponse;
using SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
namespace CoreEVT
{
    public class CoreEVTResponseViewConfig :
        ITaskViewConfig
    {
        
        public SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions.ISimpleStimulusResponseResponseOptions
            responseOptions { get; set;}

        /// <summary>
        /// Upper-cased before it is parsed to a key code, and bound only when enableSkip is true.
        /// </summary>
        public string skipKey = "Q";
        public bool enableSkip = true;
        public CoreEVTItemConfig itemConfig;
        public CoreEVTTimingConfig timingConfig;
        public GeneralTaskResponseKeyboardInputConfig
            keyboardInputConfig; // To get key labels to show responses instead of icons or text.
        public float enabledButtonAlpha;
        public float disabledButtonAlpha;
        public MuriFeedbackSettings feedbackSettings;
        public bool useFeedbackContinueButton;
        public bool useSubmitButton;
        public bool enableReplay;
        public string submitButtonText;
    }
}
