/*
 * Provides two fixed practice trials in order, 4 x 3 (answer 12) then 1 + 5 (answer 6).
 * TrialAtIndex returns null rather than throwing for any index outside 0 to Count−1.
 */
using System.Collections.Generic;

namespace EFMatFluency
{
    public class EFMatFluencyPracticeDataset : EFMatFluencyDataset
    {
        public override EFMatFluencyDataset CreateTrials()
        {
            Trials = new List<EFMatFluencyDatasetItem>();

            Trials.Add(new EFMatFluencyDatasetItem()
            {
                operationSymbol = "x",
                num1 = 4,
                num2 = 3,
                answer = Answer(4, 3, "x"),
            });

            Trials.Add(new EFMatFluencyDatasetItem()
            {
                operationSymbol = "+",
                num1 = 1,
                num2 = 5,
                answer = Answer(1, 5, "+"),
            });
            
            // Count is set from the list, so the bounds check in TrialAtIndex matches the two
            // items added.
            Count = Trials.Count;
            return this;
        }

        public override EFMatFluencyDatasetItem TrialAtIndex(int index)
        {
            if (index < 0 || index >= Count)
            {
                return null;
            }

            return Trials[index];
        }
    }
}
