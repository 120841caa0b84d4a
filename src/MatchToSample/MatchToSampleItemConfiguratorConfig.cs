/*
 * Settings for the item configurator: the trial dataset, and the timing and master volume that are
 * copied into the item config.
 */
using UnityEngine;

namespace MatchToSample
{
    public class MatchToSampleItemConfiguratorConfig : TaskPattern.ITaskItemConfiguratorConfig
    {
        public MatchToSampleDataset dataset;
        public MatchToSampleTimingConfig timingConfig;
        public float masterVolume;
    }
}
