using TaskPattern;

namespace NewLanneVo
{
	//! WARNING: You must rename these class names to fit within your namespace
	public class LanneVoTimingConfig : GeneralTaskTimingConfig
	{
		/// <summary>
		/// The task casts TimingConfig to this type; any other type gives null timing.
		/// </summary>
		public double itiDuration;
		public double responseTimeoutTime;
		public double feedbackDuration;
		// The hub sets its trial timeout here, in seconds as its stage gives them.
		public new double trialTimeoutTime;
	}
}
