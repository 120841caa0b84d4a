using Algorithm.ItemSelector;
using Algorithm.TrialRules;
using JALVOTIA;
using JALVOTIA.Core;
using SquaredTaskTrial = NewMuri.SquaredTaskTrial;

namespace NewLanneVo
{
	//! WARNING: You must rename these class names to fit within your namespace
	public class LanneVoTaskTrial: SquaredTaskTrial
	{
		/// <summary>
		/// Set in NextTrial to the task's KeyboardConfig before each trial runs.
		/// </summary>
		public GeneralTaskResponseKeyboardInputConfig keyboardInputConfig;
	}
}
