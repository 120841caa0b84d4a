/*
 * Carries the correctness, timeout and timing settings for one trial's feedback.
 */
using JALVOTIA;
using LightJson;
using UnityEngine;
using MURI.InSpaceAndTime;

namespace NewMuriMulti
{
    public class MuriMultiFeedbackProperties : TaskPattern.ITaskTrialFeedbackProperties
    {
        public bool isCorrect;
        public bool isTimeout;
        public MuriMultiTimingConfig timingConfig;
    }
}
