/*
 * Per-dataset settings filled in by the data source. UseDifficultyAlgorithm picks between the
 * difficulty path and the item-selector path in GenerateNextTrial.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ItemSelector;

namespace CoreEVT
{
    public class CoreEVTDatasetConfig
    {
        public bool UseDifficultyAlgorithm { get; set; }
 
        public IItemSelector ItemSelector { get; set; }
        
        public IAdaptiveDifficultyAlgorithm DifficultyAlgorithm { get; set; }
        
        public CoreEVTTimingConfig TimingConfig { get; set; }
        
        public CoreEVTDatasetSourceAsset DataSetSourceAsset { get; set; }
        
    }
}
