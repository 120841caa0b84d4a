using System.Collections.Generic;
using CoreTP;
using JALVOTIA.Core;
using TaskPattern;

namespace NewDmccStroop
{
    /// <summary>
    /// Builds the Stroop task list from the config flags: task-only, or practice (with remedial
    /// after it) followed by the assessment.
    /// </summary>
    public class DmccStroopTasksProvider : CoreTasksProvider
    {
        private DmccStroopTaskConfig _taskConfig => TaskConfig as DmccStroopTaskConfig;

        public DmccStroopDataSource DataSource { get; set; }

        public override void BuildTasks()
        {
            _tasks = new List<ITask>();
            // Every builder gets this data source, so it must exist first.
            CreateDataSource();

            if (_taskConfig.taskOnly)
            {
                BuildTask(new DmccStroopTaskOnlyTaskBuilder());
                return;
            }

            if (_taskConfig.enablePractice)
            {
                BuildTask(new DmccStroopPracticeTaskBuilder());
                if (_taskConfig.enableRemedial)
                {
                    BuildTask(new DmccStroopRemedialTaskBuilder());
                }
            }
            BuildTask(new DmccStroopAssessmentTaskBuilder());
        }

        private void BuildTask(CoreTaskBuilder builder)
        {
            Tasks.Add(ConfigureBuilder(builder).BuildTask());
        }

        /// <summary>
        /// Each builder gets its own shallow clone of the config, since builders write the data
        /// source, dataset and stimulus set onto it.
        /// </summary>
        protected CoreTaskBuilder ConfigureBuilder(CoreTaskBuilder builder)
        {
            builder.DataSource = DataSource;
            builder.TaskConfig = ShallowCloneConfig(_taskConfig);
            builder.ViewElements = ViewElements;
            builder.BuilderConfig = null;
            return builder;
        }

        protected virtual void CreateDataSource()
        {
            DmccStroopDataSource dataSource = new DmccStroopDataSource();
            dataSource.Configure(new DmccStroopDataSourceConfig
            {
                datasetSourceAssetSet = (ViewElements as DmccStroopTaskControllerViewElements).datasetSourceAssetSet,
                timingConfig = _taskConfig.TimingConfig as DmccStroopTimingConfig,
                fixedTrials = _taskConfig.fixedTrials,
                fixedPracticeTrials = _taskConfig.fixedPracticeTrials,
                datasetId = _taskConfig.datasetId,
                trialJsonFile = _taskConfig.trialJsonFile,
                useTrialCount = _taskConfig.UseTrialCount,
                trialCount = _taskConfig.TrialCount
            });

            DataSource = dataSource;
        }

        protected virtual CoreTaskConfig ShallowCloneConfig(CoreTaskConfig taskConfig)
        {
            return CoreTPCloneUtil.CtpShallowClone<CoreTaskConfig>(taskConfig);
        }
    }
}
