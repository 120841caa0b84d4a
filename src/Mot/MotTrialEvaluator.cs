/*
 * Checks a response against the trial: a selection of 0 is correct on target trials, and 1 is
 * correct on non-target trials.
 */
using TaskCore;
using TaskPattern;

namespace Mot {
	public class MotTrialEvaluator : ITrialEvaluator
	{
		public bool Evaluate(int selected, MotDatasetItem trialConfig)
		{
			return selected == IsTarget(trialConfig.isTarget);
		}

		private int IsTarget(bool isTarget)
		{
			if (!isTarget) {
				return 1;
			}
			return 0;
		}
	}
}
