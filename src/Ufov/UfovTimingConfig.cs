/*
 * Task-wide timing values added to the general timing config. The feedback presenter waits
 * timedoutFeedbackTime for both correct/incorrect and timeout feedback.
 */
using System;
using EFMat;
using TaskPattern;

namespace Ufov
{
    public class UfovTimingConfig : GeneralTaskTimingConfig
    {
        public Single timedoutFeedbackTime;
        public Single feedbackTime;
        public Single fixationDurationMs;
        public Single stimulusDurationMs;
        public Single maskDurationMs;
        public Int32 minPresentationDurationMs;
        public Int32 maxPresentationDurationMs;
        public Int32 presentationDuration;
    }
}
