/*
 * Supplies the trial dataset and the stimulus set that MuriMultiItemConfigurator reads trials and
 * sprites from.
 */
using JALVOTIA.Core;
using TaskPattern;

namespace NewMuriMulti
{
    
    public class MuriMultiItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public MuriMultiDataset dataset;
        public MuriMultiStimulusSet stimulusSet;
    }
}
