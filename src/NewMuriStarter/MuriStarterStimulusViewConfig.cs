using TaskPattern;

namespace NewMuriStarter {
/// <summary>
/// The current trial's stimulus; set by the task before each trial.
/// </summary>
public class MuriStarterStimulusViewConfig : ITaskViewConfig {
    public MuriStarterItemConfig itemConfig;
    public MuriStarterTimingConfig timingConfig;
}
}
