/*
 * Assessment dataset whose trials are exactly the algorithm's generated sequence; roundsPerStim is
 * not read.
 */
using EFMatCongruency;

namespace EFMatFlanker
{
    public class EFMatFlankerDatasetMixedAssessment : EFMatFlankerDataset
    {

        public override EFMatFlankerDataset CreateTrials(int roundsPerStim)
        {
            Trials = GenerateSequence();
            Count = Trials.Count;
            return this;
        }

    }

}
