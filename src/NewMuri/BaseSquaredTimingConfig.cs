/*
 * Per-trial durations; feedbackDuration both gates and times the response view's feedback.
 */
using TaskPattern;
using UnityEngine;

namespace NewMuri
{
    public class BaseSquaredTimingConfig : GeneralTaskTimingConfig
    {
        public float itiDuration;
        public float responseTimeoutTime;
        public float feedbackDuration;
    }
}
