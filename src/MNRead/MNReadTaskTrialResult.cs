/*
 * Per-trial result holding a response time and the trial number that MNReadTask takes from the
 * sequence index.
 */
using TaskPattern;
using UnityEngine;

namespace MNRead
{
    public class MNReadTaskTrialResult : GeneralTaskTrialResult
    {
        public double responseTime;
        public int trialNum;
    }
}
