/*
 * Builds the letter practice dataset. "Letter" mode and PracticeSize 2 are assigned before
 * GenerateLetterNumberSequence so that it reads them; then Count is cached and written to the log.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchDatasetLetterPractice : EFMatRuleSwitchDataset
    {
        public override EFMatRuleSwitchDataset CreateTrials(double preTaskTime) {
            DatasetId = "letter_practice";
			PreTaskTime = preTaskTime;
			Trials = new List<EFMatCongruencyDatasetItem>();
			LetterOrNumber = "Letter";
			PracticeSize = 2;
			Trials.AddRange(GenerateLetterNumberSequence());
            Count = Trials.Count;
            Debug.Log(Count);
			return this;
        }
    }
}
