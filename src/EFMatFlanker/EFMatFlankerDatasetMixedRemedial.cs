/*
 * Remedial dataset; CreateTrials copies the algorithm's generated sequence into a fresh list, sets
 * Count from it and ignores roundsPerStim.
 */
using System.Collections.Generic;
using EFMatCongruency;

namespace EFMatFlanker
{

    public class EFMatFlankerDatasetMixedRemedial : EFMatFlankerDataset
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
