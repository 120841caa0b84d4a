/*
 * Per-trial timing values with defaults: responseTime 15, feedbackTime 1.5, itiTime 0.5 and
 * stimDisplayTime 0.5. The task waits itiTime seconds before each trial.
 */
using RALNOFEN.Utility;
using TaskPattern;
using UnityEngine;

namespace EFMatCongruency
{
    public class EFMatCongruencyTimingConfig : GeneralTaskTimingConfig
    {
        public float responseTime = 15f;
        public float feedbackTime = 1.5f;
        public float itiTime = 0.5f;
        public float stimDisplayTime = 0.5f;
    }
}
