/*
 * Stimulus view settings; per trial the task fills only trialTimeoutTime.
 */
using TaskPattern;

namespace EFMatComparison
{
	public class EFMatComparisonStimulusViewConfig : ITaskViewConfig
	{
		public EFMatComparisonTimingConfig timingConfig;
		public float trialTimeoutTime = 0.5f;
	}
}
