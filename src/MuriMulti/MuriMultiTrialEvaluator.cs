/*
 * Scores a trial as correct only when the selected index equals the trial's correct index.
 */
using UnityEngine;
using TaskPattern;

namespace NewMuriMulti
{
    public class MuriMultiTrialEvaluator : ITrialEvaluator
    {
        public bool Evaluate(MuriMultiDatasetItem trialConfig, int selectedIndex)
        {
            return selectedIndex ==  trialConfig.correct;
        }
    }
}
