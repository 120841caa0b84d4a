/*
 * Passes the chosen dataset to the item configurator when the task is built.
 */
using TaskPattern;

namespace NewMuriStarter {
public class MuriStarterItemConfiguratorConfig : ITaskItemConfiguratorConfig {
    public MuriStarterDataset dataset;
}
}
