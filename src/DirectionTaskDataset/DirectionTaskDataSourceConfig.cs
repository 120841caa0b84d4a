/*
 * Bundle of the task-only, practice and remedial flags plus the dataset config, all set once in
 * the constructor behind private setters.
 */
using TaskPattern;
using DirectionTask;

namespace DirectionTaskDataset
{
    public class DirectionTaskDataSourceConfig : ITaskDataSourceConfig
    {
        public bool TaskOnly { get; private set; }
        public bool EnablePractice { get; private set; }
        public bool EnableRemedial { get; private set; }
        /// <summary>
        /// The data source reads this field to build its datasets. The constructor does not check
        /// it for null.
        /// </summary>
        public DirectionTaskDatasetConfig DatasetConfig { get; private set; }

        public DirectionTaskDataSourceConfig(bool taskOnly, bool enablePractice, bool enableRemedial, DirectionTaskDatasetConfig datasetConfig)
        {
            this.TaskOnly = taskOnly;
            this.EnablePractice = enablePractice;
            this.EnableRemedial = enableRemedial;
            this.DatasetConfig = datasetConfig;
        }
    }
}
