using RALNOFEN.Incognito;
using RALNOFEN.IO;
using JALVOTIA.Core;
using SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions;
using TaskPattern;
using UnityEngine;

namespace CoreGilt
{
    // This class is the concrete implementation of ITaskTrialViewConfig.
    // This class is used when TaskPattern is converted to Json.
    // Read the corresponding responder class for the usage of these variables
    public class CoreGiltResponseViewConfig : ITaskViewConfig {
        public ISimpleStimulusResponseResponseOptions responseOptions { get; set; }
        public CoreGiltItemConfig itemConfig;
        public CoreGiltTimingConfig timingConfig;
        public CoreGiltTaskConfig taskConfig;
        public GeneralTaskResponseKeyboardInputConfig keyboardInputConfig;
        
        /// <summary>
        /// Key name for skip, upper-cased before parsing. Used only when enableSkip is true.
        /// </summary>
        public string skipKey = "Q";
		public bool enableSkip = true;
		public float enabledButtonAlpha;
		public float disabledButtonAlpha;

		public NewMuri.MuriFeedbackSettings feedbackSettings;
		/// <summary>
		/// When true, feedback ends on a continue click instead of after feedbackDuration.
		/// </summary>
		public bool useFeedbackContinueButton;
		
		/// <summary>
		/// When true, a tap only selects and the submit button sends the answer. When false, a tap
		/// answers at once.
		/// </summary>
		public bool useSubmitButton;
		public string submitButtonText;
    }
}
