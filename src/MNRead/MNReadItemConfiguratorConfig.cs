/*
 * Dataset and stimulus set handed to MNReadItemConfigurator.Configure.
 */
using TaskPattern;
using UnityEngine;

namespace MNRead
{
    
    public class MNReadItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public MNReadDataset dataset;
		public MNReadStimulusSet stimulusSet;
    }
}
