/*
 * Settings the data source copies into every dataset config; TimingConfig is a plain field while
 * the rest are properties.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ItemSelector;
using TaskPattern;

namespace CoreEVT
{
    public class CoreEVTDataSourceConfig : ITaskDataSourceConfig
    {
        
        /// <summary>
        /// When true, datasets pick trials by difficulty; when false, they use an index from
        /// ItemSelector.
        /// </summary>
        public bool UseDifficultyAlgorithm { get; set; }
        
        public IItemSelector ItemSelector { get; set; }
        
        public IAdaptiveDifficultyAlgorithm DifficultyAlgorithm { get; set; }
        
        public CoreEVTTimingConfig TimingConfig;
        
        public CoreEVTDatasetSourceAsset DatasetSourceAsset { get; set; }

    }
}
