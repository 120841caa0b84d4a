using System.Collections.Generic;
using CoreTP;
using JALVOTIA.Core;
using TaskPattern;

namespace CoreEVT
{
    /// <summary>
    /// Builds the CoreEVT task list from the config flags: the tutorial alone when it is on, else
    /// task-only, or practice (with remedial after it) followed by the assessment when enabled.
    /// </summary>
    public class CoreEVTTasksProvider : CoreTasksProvider
    {
        private CoreEVTTaskConfig _taskConfig => TaskConfig as CoreEVTTaskConfig;
        public CoreEVTDataSource DataSource { get; set; }

        public override void BuildTasks()
        {
            _tasks = new List<ITask>();
            // Every builder gets this data source, so it must exist first.
            CreateDataSource();
            if (_taskConfig.enableNewTutorial)
            {
                BuildTask(new CoreEVTNewTutorialTaskBuilder());
                return;
            }

            if (_taskConfig.taskOnly)
            {
                BuildTask(new CoreEVTTaskOnlyTaskBuilder());
                return;
            }

            if (_taskConfig.enablePractice)
            {
                BuildTask(new CoreEVTPracticeTaskBuilder());
                if (_taskConfig.enableRemedial)
                {
                    BuildTask(new CoreEVTRemedialTaskBuilder());
                }
            }

            if (_taskConfig.enableAssessment)
            {
                BuildTask(new CoreEVTAssessmentTaskBuilder());
            }
        }

        private void BuildTask(CoreTaskBuilder builder)
        {
            Tasks.Add(ConfigureBuilder(builder).BuildTask());
        }

        /// <summary>
        /// Each builder gets its own shallow clone of the config, since builders write the data
        /// source and dataset onto it.
        /// </summary>
        protected CoreTaskBuilder ConfigureBuilder(CoreTaskBuilder builder)
        {
            builder.DataSource = DataSource;
            builder.TaskConfig = CoreTPCloneUtil.CtpShallowClone<CoreTaskConfig>(_taskConfig);
            builder.ViewElements = ViewElements;
            builder.BuilderConfig = null;
            return builder;
        }

        protected virtual void CreateDataSource()
        {
            CoreEVTDataSource dataSource = new CoreEVTDataSource();
            dataSource.Configure(new CoreEVTDataSourceConfig
            {
                UseDifficultyAlgorithm = _taskConfig.useDifficultyAlgorithm,
                ItemSelector = _taskConfig.itemSelector,
                DifficultyAlgorithm = _taskConfig.difficultyAlgorithm,
                TimingConfig = _taskConfig.TimingConfig as CoreEVTTimingConfig,
                DatasetSourceAsset = _taskConfig.DatasetSourceAsset
            });
            DataSource = dataSource;
        }
    }
}
