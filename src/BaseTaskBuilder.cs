using TaskPattern;

/// <summary>
/// The task builder that tasks outside the EFMat family derive from. It assembles a task from
/// the same overridable Use* factories as EFMatTaskBuilder, in the same wiring order; its item
/// configurator config is made for the dataset the task runs on.
/// </summary>
public class BaseTaskBuilder : EFMat.EFMatTaskBuilder
{
    /// <summary>
    /// The item configurator config for the given dataset; by default the one without a dataset.
    /// </summary>
    protected virtual ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig(ITaskDataset dataset = null)
    {
        return UseTaskItemConfiguratorConfig();
    }
}
