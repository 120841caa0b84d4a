using TaskPattern;

namespace NewMuriStarter {
/// <summary>
/// Task view options; progress is off unless a builder turns it on.
/// </summary>
public class MuriStarterTaskViewConfig : ITaskViewConfig {
    public bool includeProgess;
}
}
