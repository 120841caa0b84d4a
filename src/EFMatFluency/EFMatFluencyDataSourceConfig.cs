/*
 * Settings that EFMatFluencyDataSource reads to choose and build its assessment dataset.
 */
using TaskPattern;

namespace EFMatFluency
{
    public class EFMatFluencyDataSourceConfig : ITaskDataSourceConfig
    {
        public bool randomSetFirst = default;
        public int blockSampleCountPerNumberSet = 1;
        /// <summary>
        /// The data source multiplies this by 1000 before passing it to the combined dataset.
        /// </summary>
        public double durationPerSet = (double)10;
        public bool qmDataset = default;
        public bool wjDataset = default;
        public bool additionDataset = default;
        public bool subtractionDataset = default;
        public bool multiplicationDataset = default;
        public bool divisionDataset = default;
        public bool allOperationsDataset = default;
        public bool randomFixedDataset = default;
        /// <summary>
        /// 1 selects NumberSet1, 2 selects NumberSet2, and any other value selects the full
        /// NumberSet of each operation.
        /// </summary>
        public int numberSet = default;
        public EFMatFluencyTaskConfig.FluencyDatasetList datasetList = default;
    }
}
