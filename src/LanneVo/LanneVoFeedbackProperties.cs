using TaskPattern;

namespace NewLanneVo
{
	/// <summary>
	/// Feedback data for one trial; the stimulus view branches on isTimeout.
	/// </summary>
	public class LanneVoFeedbackProperties : ITaskTrialFeedbackProperties
	{
		public bool isCorrect;
		public bool isTimeout;
		public LanneVoTimingConfig timingConfig;
	}
}
