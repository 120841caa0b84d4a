/*
 * Per-trial settings the task builds for the response view, which reads its labels, keys, feedback
 * rules and button opacities from here.
 */
using JALVOTIA.Core;
using NewMuri;
using TaskPattern;

namespace NewDalbeVia
{
	public class DalbeViaResponseViewConfig : ITaskViewConfig, ITaskResponseViewKeyboardInputConfig
	{
		public DalbeViaItemConfig itemConfig;
		public DalbeViaTimingConfig timingConfig;
		public GeneralTaskResponseKeyboardInputConfig keyboardInputConfig;
		public MuriFeedbackSettings feedbackSettings;
		public float enabledButtonAlpha = 1f;
		public float disabledButtonAlpha = 0.25f;
	}
}
