/*
 * Pairs the current dataset item with the timing settings for presenting it.
 */
using TaskPattern;

namespace CoreEVT
{
    public class CoreEVTItemConfig 
    {
        public CoreEVTDatasetItem trialConfig;
        public CoreEVTTimingConfig timingConfig;
    }
}
