/*
 * Builds the letter_remedial dataset with the same settings as letter practice, "Letter" mode and
 * PracticeSize 2, set before the sequence generator runs. Only the id differs.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchDatasetLetterRemedial : EFMatRuleSwitchDataset
    {
        public override EFMatRuleSwitchDataset CreateTrials(double preTaskTime) {
			DatasetId = "letter_remedial";
			PreTaskTime = preTaskTime;
			Trials = new List<EFMatCongruencyDatasetItem>();
			LetterOrNumber = "Letter";
			PracticeSize = 2;
			Trials.AddRange(GenerateLetterNumberSequence());
            Count = Trials.Count;
			return this;
        }
    }
}
