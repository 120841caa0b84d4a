/*
 * Scores a trial correct when the chosen index equals the item's correct index.
 */
using TaskPattern;

namespace NewVelveTor
{
	public class VelveTorTrialEvaluator : ITrialEvaluator
	{
		public bool Evaluate (VelveTorDatasetItem trialConfig, int selectedIndex)
		{
			return selectedIndex == trialConfig.correct;
		}
	}
}
