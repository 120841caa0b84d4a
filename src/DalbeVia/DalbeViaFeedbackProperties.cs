using TaskPattern;

namespace NewDalbeVia
{
	/// <summary>
	/// Feedback data for one trial; the response view reads isCorrect.
	/// </summary>
	public class DalbeViaFeedbackProperties : ITaskTrialFeedbackProperties
	{
		public bool isCorrect;
		public bool isTimeout;
		public DalbeViaTimingConfig timingConfig;
	}
}
