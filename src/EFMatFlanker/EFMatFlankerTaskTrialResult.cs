/*
 * Result of one flanker trial: timing, timeout and switch flags, and the answered direction, with
 * correctness held by the base result.
 */
using EFMatCongruency;
using TaskPattern;

namespace EFMatFlanker
{
    public class EFMatFlankerTaskTrialResult : GeneralTaskTrialResult
    {
        public double presentationTime;
        public double responseTime;
        public bool timedOut;
        public bool isSwitchTrial;
        public EFMatCongruencyDatasetItem.Direction response;
    }
}
