/*
 * Carries the number-set choice that LoadNumberSets reads: 1, 2, or any other value for the full
 * lists.
 */
using TaskPattern;

namespace EFMatFluency
{
    public class EFMatFluencyRandomBlockDatasetConfig : ITaskDataSourceConfig
    {
        public int numberSet;
    }
}
