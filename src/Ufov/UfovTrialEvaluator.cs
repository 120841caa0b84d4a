/*
 * Judges a response against a trial: it is correct only when the chosen spoke matches the target
 * spoke and the chosen focus matches the focus index.
 */
using TaskPattern;

namespace Ufov
{
    public class UfovTrialEvaluator : ITrialEvaluator
    {
        public bool Evaluate(int selectedFocus, int selectedTarget, UfovDatasetItem trialConfig)
        {
	        // Focus is not checked when the target is already wrong.
	        return EvaluateTarget(selectedTarget, trialConfig) && EvaluateFocus(selectedFocus, trialConfig);
        }

        public bool EvaluateTarget(int selectedTarget, UfovDatasetItem trialConfig)
        {
	        return selectedTarget == trialConfig.targetSpokeNumber;
        }

        public bool EvaluateFocus(int selectedFocus, UfovDatasetItem trialConfig)
        {
	        return selectedFocus == trialConfig.focusIndex;
        }
    }
}
