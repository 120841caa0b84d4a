using TaskPattern;

namespace NewMuriStarter {
/// <summary>
/// Adds the starter timing to the general responder settings.
/// </summary>
public class MuriStarterResponderConfig : GeneralTaskResponderConfig {
    public MuriStarterTimingConfig timingConfig;
}
}
