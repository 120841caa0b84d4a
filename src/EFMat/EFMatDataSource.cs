using TaskPattern;

namespace EFMat
{
    /// <summary>
    /// Carries the task config whose dataset the data source serves.
    /// </summary>
    public class EFMatDataSourceConfig : ITaskDataSourceConfig
    {
        public ITaskConfig taskConfig;
    }

    /// <summary>
    /// Data source that reads its dataset from the task config it is configured with.
    /// </summary>
    public class EFMatDataSource : ITaskDataSource
    {
        public ITaskConfig TaskConfig { get; protected set; }

        public virtual void Configure(EFMatDataSourceConfig config)
        {
            TaskConfig = config?.taskConfig;
        }
    }
}
