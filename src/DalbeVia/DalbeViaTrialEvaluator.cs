/*
 * Scores a trial as correct when the selected response index equals the trial's correct index.
 */
using TaskPattern;

namespace NewDalbeVia {
    public class DalbeViaTrialEvaluator : ITrialEvaluator{
        public bool Evaluate (DalbeViaDatasetItem trialConfig, int selectedIndex) {
            return selectedIndex == trialConfig.correct;
        }
    }
}
