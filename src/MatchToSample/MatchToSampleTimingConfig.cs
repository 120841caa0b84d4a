/*
 * Timing values for a match-to-sample trial, with defaults; the task hands this one object to the
 * trial and to both views.
 */
using JALVOTIA.Core;
using RALNOFEN.Parameters;
using SimpleStimulusResponse.PART.StageInfoOptions.TimingOptions;
using TaskPattern;
using UnityEngine;
using Random = UnityEngine.Random;

namespace MatchToSample {
    public class MatchToSampleTimingConfig : GeneralTaskTimingConfig {
        public float delayDuration;
        public float itiDuration = 1.0f;
        public float stimDisplayTime = 2.0f;
        public float responseTimeOutTime = 8.0f;
        /// <summary>
        /// The response view treats values at or below 0.00001 as no feedback display; the default
        /// 0.5 shows it.
        /// </summary>
        public float feedbackDuration = 0.5f;
        public bool fixedStimDuration = true;
        
    }
}
