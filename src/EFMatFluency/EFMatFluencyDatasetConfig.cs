/*
 * Holds a single integer setting, numTrials, for fluency datasets.
 */
namespace EFMatFluency
{
    public class EFMatFluencyDatasetConfig
    {
        public int numTrials;
    }
}
