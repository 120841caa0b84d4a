/*
 * Builds the ordered list of Sternberg tasks for a session. BuildTasks creates one data source
 * from the config and view elements, then adds tasks in a fixed order: tutorial, practice,
 * remedial, assessment. Each stage is gated by its config flag, and taskOnly replaces the whole
 * sequence with a single task. Every builder gets the same data source and view elements through
 * ConfigureBuilder before its task is built and appended.
 */
using System.Collections.Generic;
using CoreTP;
using JALVOTIA.Core;
using TaskPattern;

namespace NewDmccSternberg
{
    public class DmccSternbergTasksProvider : CoreTasksProvider
    {
        private DmccSternbergTaskConfig _taskConfig { get { return TaskConfig as DmccSternbergTaskConfig; } }


        public DmccSternbergDataSource DataSource {get;set;}

        public override void BuildTasks()
        {
            this._tasks = new List<ITask>();

            this.CreateDataSource();

            // taskOnly wins over every other flag and returns before the assessment is added.
            if (_taskConfig.taskOnly)
            {
                this.BuildTaskOnly();
                return;
            }

            if (_taskConfig.enableTutorial)
            {
                this.BuildTutorial();
            }

            if (_taskConfig.enablePractice)
            {
                this.BuildPractice();
                // Remedial is built only when practice is enabled too; enableRemedial on its own
                // adds nothing.
                if (_taskConfig.enableRemedial)
                {
                    this.BuildRemedial();
                }
            }

            // The assessment is appended in every case except taskOnly, even when all other flags
            // are false.
            this.BuildAssessment();
        }

        private void BuildTaskOnly()
        {
            BuildTask(new DmccSternbergTaskOnlyTaskBuilder());
        }

        private void BuildTutorial()
        {
            BuildTask(new DmccSternbergTutorialTaskBuilder());
        }

        private void BuildPractice()
        {
            BuildTask(new DmccSternbergPracticeTaskBuilder());
        }

        private void BuildRemedial()
        {
            BuildTask(new DmccSternbergRemedialTaskBuilder());
        }

        private void BuildAssessment()
        {
            BuildTask(new DmccSternbergAssessmentTaskBuilder());
        }


        private void BuildTask(CoreTaskBuilder builder)
        {
            Tasks.Add(ConfigureBuilder(builder).BuildTask());
        }

        /// <summary>
        /// Each builder receives the shared DataSource and ViewElements, the object returned by
        /// ShallowCloneConfig as its task config, and a null BuilderConfig.
        /// </summary>
        protected CoreTaskBuilder ConfigureBuilder(CoreTaskBuilder builder)
        {
            builder.DataSource = DataSource;
            builder.TaskConfig = ShallowCloneConfig(_taskConfig);
            builder.ViewElements = ViewElements;
            builder.BuilderConfig = null;
            return builder;
        }

        /// <summary>
        /// ViewElements must be a DmccSternbergTaskControllerViewElements, or the `as` access
        /// throws NullReferenceException. A non-null TimingConfig of another type makes the
        /// explicit cast throw InvalidCastException.
        /// </summary>
        protected virtual void CreateDataSource()
        {
            DmccSternbergDataSource dataSource = new DmccSternbergDataSource();
            dataSource.Configure(new DmccSternbergDataSourceConfig
            {
                datasetSourceAssetSet = (ViewElements as DmccSternbergTaskControllerViewElements).datasetSourceAssetSet,
                timingConfig = (DmccSternbergTimingConfig)_taskConfig.TimingConfig,
                fixedTrials = _taskConfig.fixedTrials,
                fixedPracticeTrials = _taskConfig.fixedPracticeTrials,
                datasetId = _taskConfig.datasetId,
                trialJsonFile = _taskConfig.trialJsonFile
            });

            this.DataSource = dataSource;
        }

        protected virtual CoreTaskConfig ShallowCloneConfig(CoreTaskConfig taskConfg)
        {
            return CoreTPCloneUtil.CtpShallowClone<CoreTaskConfig>(taskConfg);
        }
    }
}
