/*
 * The per-trial record built by EvaluateTrial. response is -1 on time-out, and the HW fields hold
 * the hardware-timed counterparts.
 */
using TaskPattern;

namespace PolyRules
{
    public class PolyRulesTaskTrialResult : GeneralTaskTrialResult
    {
        public int trialNumber;

        public double presentationTime;

        public double responseTime, responseTimeHW;
        public double responseStartTime, responseStartTimeHW;

        public int response;
        public int correctResponse;
    }
}
