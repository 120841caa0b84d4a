/*
 * Carries the shared timing config object that the sequence controllers read.
 */
using TaskPattern;
using EFMatCongruency;
using EFMat;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchTrialConfig : GeneralTaskTrialConfig
    {
        public EFMatRuleSwitchTimingConfig timingConfig;
    }
}
