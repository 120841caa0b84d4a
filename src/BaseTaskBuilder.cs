using TaskPattern;

/// <summary>
/// The task builder that tasks outside the EFMat family derive from. It assembles a task from
/// the same overridable Use* factories as EFMatTaskBuilder, in the same wiring order, and also
/// hands TaskConfig to the task, so its subclasses only add the dataset, item configurator and
/// algorithm.
/// </summary>
public class BaseTaskBuilder : EFMat.EFMatTaskBuilder
{
    protected override GeneralTaskBuilder BaseBuilder()
    {
        GeneralTaskBuilder builder = base.BaseBuilder();
        builder.SetTaskConfig(TaskConfig);
        return builder;
    }

    /// <summary>
    /// The item configurator config for the given dataset; by default the one without a dataset.
    /// </summary>
    protected virtual ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig(ITaskDataset dataset = null)
    {
        return UseTaskItemConfiguratorConfig();
    }
}
