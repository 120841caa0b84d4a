/*
 * Correct when the selected index equals the trial's correct response, 1 or 2.
 */
using TaskPattern;

namespace NewLanneVo
{
	public class LanneVoTrialEvaluator : ITrialEvaluator
	{
		public bool Evaluate (LanneVoDatasetItem trialConfig, int selectedIndex)
		{
			return selectedIndex == trialConfig.correct;
		}
	}
}
