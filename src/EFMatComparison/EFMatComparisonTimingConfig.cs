/*
 * Timing values for the comparison task, layered on the general timing config.
 */
using TaskPattern;

namespace EFMatComparison
{
	public class EFMatComparisonTimingConfig : GeneralTaskTimingConfig
	{
		public float highlightTime = 0.5f;
		public float feedbackTime = 1.5f;
		public float responseTime = 15f;
		public float trialTimeLimit = 15f;
	}
}
