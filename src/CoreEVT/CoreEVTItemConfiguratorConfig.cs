/*
 * Inputs for the item configurator: the dataset it draws trials from and the timing settings.
 */
using TaskPattern;

namespace CoreEVT
{
    public class CoreEVTItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public CoreEVTDataset dataset;
        public CoreEVTTimingConfig timingConfig;
    }
}
