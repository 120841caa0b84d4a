using TaskPattern;

namespace NewLanneVo
{
	//! WARNING: You must rename these class names to fit within your namespace
	public class LanneVoTimingConfig : GeneralTaskTimingConfig
	{
		/// <summary>
		/// The task casts TimingConfig to this type; any other type gives null timing.
		/// </summary>
		public float itiDuration;
	}
}
