/*
 * Bundles the dataset and stimulus set that the item configurator reads.
 */
using TaskPattern;

namespace DmccStroop
{ 
    public class DmccStroopItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public DmccStroopDataset dataset;
        public DmccStroopStimulusSet stimulusSet;
    }
}
