using TaskPattern;
namespace VelveTor
{
    /// <summary>
    /// Per-trial settings built by VelveTorTask.NextStimulusViewConfig.
    /// </summary>
    public class VelveTorStimulusViewConfig : ITaskViewConfig
    {
        public VelveTorItemConfig itemConfig;
        public VelveTorTimingConfig timingConfig;
    }
}
