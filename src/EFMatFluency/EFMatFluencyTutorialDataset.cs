/*
 * Provides two fixed tutorial additions in order, 5 + 3 then 4 + 2, with Answer computing 8 and 6.
 * Unlike the base class, TrialAtIndex returns null instead of throwing for out-of-range indexes.
 */
using System.Collections.Generic;

namespace EFMatFluency
{
    public class EFMatFluencyTutorialDataset : EFMatFluencyDataset
    {
        public override EFMatFluencyDataset CreateTrials()
        {
            Trials = new List<EFMatFluencyDatasetItem>();

            Trials.Add(new EFMatFluencyDatasetItem()
            {
                operationSymbol = "+",
                num1 = 5,
                num2 = 3,
                answer = Answer(5, 3, "+")
            });

            Trials.Add(new EFMatFluencyDatasetItem()
            {
                operationSymbol = "+",
                num1 = 4,
                num2 = 2,
                answer = Answer(4, 2, "+")
            });
            
            Count = Trials.Count;
            return this;
        }

        public override EFMatFluencyDatasetItem TrialAtIndex(int index)
        {
            // Any index below 0 or at or above 2 gives null, which lets a caller walk the list
            // until null without reading Count.
            if (index < 0 || index >= Count)
            {
                return null;
            }

            return Trials[index];
        }
    }
}
