/*
 * Checks a selected choice against a trial item. A negative correctResponse accepts any choice;
 * otherwise correctResponse 2 with selection 1 returns false.
 */
using TaskPattern;

namespace NewMuriStarter {
public class MuriStarterTrialEvaluator : ITrialEvaluator {
    public bool Evaluate(MuriStarterDatasetItem trialConfig, int selectedValue) {
        if(trialConfig.correctResponse < 0) {
            return true;
        }

        return trialConfig.correctResponse == selectedValue;
    }
}
}
