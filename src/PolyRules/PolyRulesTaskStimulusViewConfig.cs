/*
 * Per-trial data for the stimulus view: the item's shapes and rules, plus timing.
 */
using TaskPattern;

namespace PolyRules
{
    public class PolyRulesTaskStimulusViewConfig : ITaskViewConfig
    {
        public PolyRulesTaskViewItemConfig ViewItemConfig { get; set; }
        public PolyRulesTaskTimingConfig TimingConfig { get; set; }
    }
}
