/*
 * Practice dataset that copies the generated sequence into a new list, stores it as Trials and
 * sets Count to that list's length.
 */
using System.Collections.Generic;
using EFMatCongruency;

namespace EFMatFlanker
{

    public class EFMatFlankerDatasetMixedPractice : EFMatFlankerDataset
    {

        public override EFMatFlankerDataset CreateTrials(int roundsPerStim)
        {
            var generated = new List<EFMatCongruencyDatasetItem>();
            generated.AddRange(GenerateSequence());
            Trials = generated;
            Count = generated.Count;
            return this;
        }

    }

}
