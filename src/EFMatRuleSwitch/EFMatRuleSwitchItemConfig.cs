/*
 * Extends the congruency item config with per-item text fields and timing; duration defaults to 1
 * and delay to 0.
 */
using EFMatCongruency;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchItemConfig : EFMatCongruencyItemConfig
    {
        public string problemTypeID;
        public string cue;
        public string responseStringA;
        public string responseStringB;
        public string trialType;
        public string problemValueA;
        public string problemValueB;

        public float delay;
        public float duration = 1;
    }
}
