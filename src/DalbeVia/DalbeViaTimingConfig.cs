using TaskPattern;

namespace NewDalbeVia
{
    /// <summary>
    /// Durations in seconds, as the stage gives them. A response timeout of 0 or less waits for an
    /// answer without end; a feedback duration at or below 0.00001 shows no feedback.
    /// </summary>
    public class DalbeViaTimingConfig : GeneralTaskTimingConfig
    {
        public double itiDuration;
        public double responseTimeoutTime = 10.0;
        public double feedbackDuration = 0.5;
    }
}
