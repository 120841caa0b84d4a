/*
 * Adds preTaskTime in seconds. The task overwrites the 0.5 default with the dataset's value.
 */
using EFMatCongruency;
using EFMat;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchTimingConfig : EFMatCongruencyTimingConfig
    {
        public float preTaskTime = 0.5f;
    }
}
