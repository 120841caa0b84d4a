/*
 * Hands the item configurator the trial block to index into and the set its sprites come from.
 */
using TaskPattern;

namespace MuriMulti
{
    public class MuriMultiItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public MuriMultiDataset dataset;
        public MuriMultiStimulusSet stimulusSet;
    }
}
