/*
 * Settings for the two-button response view: timing, keyboard keys, button alphas for the enabled
 * and disabled states, and feedback choice.
 */
using JALVOTIA.Core;
using TaskPattern;
using TMPro;
using UnityEngine;

namespace NewMuri
{
    public class BaseSquaredTaskResponseViewConfig : ITaskViewConfig, ITaskResponseViewKeyboardInputConfig
	{
		public BaseSquaredTimingConfig timingConfig;
		public GeneralTaskResponseKeyboardInputConfig keyboardInputConfig;
		public float enabledButtonAlpha;
		public float disabledButtonAlpha;
		public NewMuri.MuriFeedbackSettings feedbackSettings;
	}
}
