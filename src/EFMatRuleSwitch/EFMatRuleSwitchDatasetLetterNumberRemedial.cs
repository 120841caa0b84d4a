/*
 * Uses the letter-number practice setup for the letternumber_remedial id. PracticeSize 4 is
 * assigned before the generator call, LetterOrNumber is left unchanged, and Count is taken from
 * the filled list.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchDatasetLetterNumberRemedial : EFMatRuleSwitchDataset
    {
        public override EFMatRuleSwitchDataset CreateTrials(double preTaskTime) {
			DatasetId = "letternumber_remedial";
			PreTaskTime = preTaskTime;
			Trials = new List<EFMatCongruencyDatasetItem>();
			PracticeSize = 4;
			Trials.AddRange(GenerateLetterNumberSequence());
            Count = Trials.Count;
			return this;
        }
    }
}
