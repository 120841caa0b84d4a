using CoreSequence;
using JALVOTIA.Core;

namespace NewMuriStarter {
/// <summary>
/// What the trial sequence controller needs for one trial: its timings and the button that is
/// correct (1 or 2).
/// </summary>
public class MuriStarterTaskTrialConfig : CoreTaskTrialConfig, ISingleCorrectResponseProvider<int> {
    public MuriStarterTimingConfig TimingConfig { get; set; }
    public float stimDisplayTime;
    public float responseTimeOutTime;

    public int CorrectResponse { get; set; }
    /// <summary>
    /// Always false: a starter trial is never answered by waiting it out.
    /// </summary>
    public bool CorrectTimeOut { get; set; }
}
}
