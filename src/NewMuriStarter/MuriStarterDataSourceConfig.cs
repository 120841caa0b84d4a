/*
 * Carries the dataset config and the timing values that the data source copies onto every
 * generated item.
 */
using TaskPattern;

namespace NewMuriStarter {
public class MuriStarterDataSourceConfig : ITaskDataSourceConfig {
    public MuriStarterDatasetConfig datasetConfig { get; set; }
    public MuriStarterTimingConfig timingConfig;
}
}
