/*
 * Carries a trial's correctness, timeout flag and timing settings to feedback;
 * VelveTorResponseView reads isCorrect.
 */
using TaskPattern;
namespace NewVelveTor
{
	public class VelveTorFeedbackProperties : ITaskTrialFeedbackProperties
	{
		public bool isCorrect;
		public bool isTimeout;
		public VelveTorTimingConfig timingConfig;
	}
}
