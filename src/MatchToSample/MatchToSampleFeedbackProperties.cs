/*
 * Carries a trial's correctness, timeout flag and timing config to the feedback step.
 */
using UnityEngine;
using TaskPattern;
using RALNOFEN.Utility;

namespace MatchToSample
{
    public class MatchToSampleFeedbackProperties : TaskPattern.ITaskTrialFeedbackProperties
    {
        public bool isCorrect;
        public bool isTimeout;
        public MatchToSampleTimingConfig timingConfig;
    }
}
