using TaskPattern;

namespace CoreEVT
{
    /// <summary>
    /// Times are in seconds. A feedbackDuration of 0.00001 or less turns off timed feedback in the
    /// response view; responseDelayDuration holds the response buttons back after the stimulus
    /// starts.
    /// </summary>
    public class CoreEVTTimingConfig : GeneralTaskTimingConfig
    {
        public float itiDuration = 1.0f;
        public float stimDisplayTime = 2.0f;
        public float responseTimeOutTime = 8.0f;
        public float feedbackDuration = 0.5f;
        public bool fixedStimDuration = true;
        public float responseDelayDuration;
    }
}
