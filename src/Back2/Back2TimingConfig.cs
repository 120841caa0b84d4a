/*
 * Timing values in seconds passed into the Back2 stimulus, response and feedback configs. The
 * interval wait in Back2Task uses the item configurator's value instead of itiDurationSec.
 */
using RALNOFEN.Parameters;
using UnityEngine;
using Stimuli;
using MURI.Common;
using JALVOTIA.Core;
using TaskPattern;

namespace Back2
{
    public class Back2TimingConfig : GeneralTaskTimingConfig
    {
        public float itiDurationSec = 1f;
        public float stimDisplayTime = 2f;
        public float trialTimoutTime = 10f;
        public float noResponseRequiredTimeoutTime = 2f;
    }
}
