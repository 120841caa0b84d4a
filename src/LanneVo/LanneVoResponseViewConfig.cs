using TaskPattern;
using UnityEngine;

namespace NewLanneVo
{
	//! WARNING: You must rename these class names to fit within your namespace
	public class LanneVoResponseViewConfig: ITaskViewConfig, ITaskResponseViewKeyboardInputConfig
	{
		/// <summary>
		/// Keys map to responses in order: the first selects 1, the second 2.
		/// </summary>
		public LanneVoItemConfig itemConfig;
		public LanneVoTimingConfig timingConfig;
		public JALVOTIA.Core.GeneralTaskResponseKeyboardInputConfig keyboardInputConfig;

	}
}
