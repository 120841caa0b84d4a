/*
 * Trial timings in seconds, read by the Chegss sequence controllers and views.
 */
using TaskPattern;
using UnityEngine;

namespace Chegss {
    public class ChegssTimingConfig: GeneralTaskTimingConfig {
        public float stimDelayDuration;
        public float delayDuration;
        public float itiDuration = 1.0f;
        /// <summary>
        /// Converted to milliseconds for the response step; zero or less means no timeout (-1).
        /// </summary>
        public float responseTimeOutTime = 8;
        //Feedback presentation duration in seconds
        public float feedbackDuration = 0.5f;
    }
}
