/*
 * Builds the trial list from the EFMatFluencyNumberSetWJ list, converting each string into an item
 * in list order and setting Count to the resulting size.
 */
using System.Collections.Generic;
using RALNOFEN.Extensions;

namespace EFMatFluency
{
    public class EFMatFluencyFixedDataset : EFMatFluencyDataset
    {
        public override EFMatFluencyDataset CreateTrials()
        {
            Trials = new List<EFMatFluencyDatasetItem>();

            Trials.Shuffle();

            var numberSet = new EFMatFluencyNumberSetWJ().NumberSet();

            foreach (var item in numberSet)
            {
                Trials.Add(NumberSetItemToTrial(item));
            }
            
            Count = Trials.Count;
            return this;
        }
    }
}
