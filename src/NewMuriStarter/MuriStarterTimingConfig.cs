using TaskPattern;

namespace NewMuriStarter {
/// <summary>
/// Durations in seconds. The data source copies stimDisplayTime and responseTimeOutTime into every
/// trial. With fixedStimDuration the stimulus stays for stimDisplayTime whatever the answer;
/// otherwise an answer hides it at once.
/// </summary>
public class MuriStarterTimingConfig : GeneralTaskTimingConfig {
    public float itiDuration = 0.5f;
    public float stimDisplayTime = 2f;
    public float responseTimeOutTime = 8f;
    public float feedbackDuration = 0.8f;
    public bool fixedStimDuration;
}
}
