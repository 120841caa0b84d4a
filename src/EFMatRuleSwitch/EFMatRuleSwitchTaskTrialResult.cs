/*
 * Rule-switch trial outcome: presentation and response times (response time is -1 on a timeout),
 * the switch flag, and one response tuple per mode. Only the tuple for the active mode is filled.
 */
using TaskPattern;
using EFMatCongruency;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchTaskTrialResult : GeneralTaskTrialResult
    {
        public double presentationTime;
        public double responseTime;
        public bool timedOut;
        public bool isSwitchTrial;
        public (EFMatCongruencyDatasetItem.ProblemType, EFMatCongruencyDatasetItem.StimShape, EFMatCongruencyDatasetItem.StimColor) response;
        public (string, string) letterNumberResponse;
    }
}
