using TaskPattern;

namespace NewLanneVo
{
	//! WARNING: You must rename these class names to fit within your namespace
	public class LanneVoStimulusViewConfig : ITaskViewConfig
	{
		/// <summary>
		/// Replaced on every trial by NextTrial with the configurator's stimulus config.
		/// </summary>
		public LanneVoItemConfig itemConfig;
		public LanneVoTimingConfig timingConfig;
	}
}
