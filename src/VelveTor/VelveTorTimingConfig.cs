using TaskPattern;
namespace NewVelveTor
{
    public class VelveTorTimingConfig : NewMuri.BaseSquaredTimingConfig
    {
        // The stage gives its durations as doubles; the squared views read the float fields.
        public new double itiDuration { get => base.itiDuration; set => base.itiDuration = (float)value; }
        public new double responseTimeoutTime { get => base.responseTimeoutTime; set => base.responseTimeoutTime = (float)value; }
        public new double feedbackDuration { get => base.feedbackDuration; set => base.feedbackDuration = (float)value; }
        public new double trialTimeoutTime { get => base.trialTimeoutTime; set => base.trialTimeoutTime = (float)value; }
    }
}
