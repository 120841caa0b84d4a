/*
 * Holds the probe's raw JSON settings and the keyboard settings that switch key labels.
 */
using LightJson;
using JALVOTIA.Core;

namespace JALVOTIA.Core
{
	public class MindWanderingElementConfig: CoreTrialElementConfig
	{
		public JsonObject jsonConfig;
		public JALVOTIA.Core.NewGeneralTaskResponseKeyboardInputConfig keyboardInputConfig;
	}
}
