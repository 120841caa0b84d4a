/*
 * Turns the task config into the ordered list of DalbeVia tasks. It first builds one data source,
 * which every builder shares. Each phase's builder then gets that source, the shared view elements
 * and its own shallow copy of the config. Each built task is added to the list in call order.
 */
using System.Collections.Generic;

using JALVOTIA.Core;
using TaskPattern;

namespace NewDalbeVia
{
    /// <summary>
    /// Builds the ordered task list: either the task-only phase alone, or tutorial, then practice
    /// (with remedial after it), then assessment.
    /// </summary>
    public class DalbeViaTasksProvider : CoreTasksProvider {

        private DalbeViaTaskConfig _taskConfig { get { return this.TaskConfig as DalbeViaTaskConfig; } }
        public DalbeViaDataSource DataSource { get; set; }

        public override void BuildTasks(){
            this._tasks = new List<ITask>();
            // The data source must exist before any builder runs, because each builder reads its
            // dataset from it.
            this.CreateDataSource();
            // taskOnly overrides every other flag and yields a single task.
            if (_taskConfig.taskOnly)
            {
                this.BuildTaskOnly();
                return;
            }
            if(_taskConfig.enableTutorial)
                this.BuildTutorial();
            if (_taskConfig.enablePractice)
            {
                this.BuildPractice();
                // Remedial is only built inside the practice branch. With tutorial and remedial
                // enabled but practice disabled, the list is tutorial then assessment.
                if (_taskConfig.enableRemedial)
                {
                    this.BuildRemedial();
                }
            }
            this.BuildAssessment();
        }

        private void BuildTaskOnly()
        {
            this.BuildTask(new DalbeViaTaskOnlyTaskBuilder());
        }

        private void BuildTutorial () {
            this.BuildTask (new DalbeViaTutorialTaskBuilder ());
        }

        private void BuildPractice () {
            this.BuildTask (new DalbeViaPracticeTaskBuilder ());
        }

        private void BuildRemedial()
        {
            this.BuildTask(new DalbeViaRemedialTaskBuilder());
        }

        private void BuildAssessment () {
            this.BuildTask (new DalbeViaAssessmentTaskBuilder ());
        }

        private void BuildTask(CoreTaskBuilder builder) {
            this.Tasks.Add (this.ConfigureBuilder (builder).BuildTask ());
        }

        protected CoreTaskBuilder ConfigureBuilder (CoreTaskBuilder builder) {
            builder.DataSource = this.DataSource;
            // Builders write dataset and stimulus set into their config, so each one needs its own
            // copy. Nested objects are still shared, because the clone is shallow.
            builder.TaskConfig = this.ShallowCloneConfig (_taskConfig);
            builder.ViewElements = this.ViewElements;
            builder.BuilderConfig = null;

            return builder;
        }

        protected virtual void CreateDataSource () {
            DalbeViaDataSource dataSource = new DalbeViaDataSource ();
            dataSource.Configure (new DalbeViaDataSourceConfig () {
                SelectorAlgorithm = _taskConfig.SelectorAlgorithm,
                TimeConstraint = _taskConfig.TimeConstraint,
                UseTrialCount = _taskConfig.UseTrialCount,
                TrialCount = _taskConfig.TrialCount,
                datasetSourceAssetSet = ((DalbeViaTaskControllerViewElements)this.ViewElements).datasetSourceAssetSet,
                timingConfig = (DalbeViaTimingConfig)_taskConfig.TimingConfig,
                fixedTrials = _taskConfig.fixedTrials,
                fixedPracticeTrials = _taskConfig.fixedPracticeTrials,
                datasetId = _taskConfig.datasetId,
                trialJsonFile = _taskConfig.trialJsonFile
            });

            this.DataSource = dataSource;
        }
        protected virtual CoreTaskConfig ShallowCloneConfig (CoreTaskConfig taskConfg) {
            return CoreTP.CoreTPCloneUtil.CtpShallowClone<CoreTaskConfig> (taskConfg);
        }
    }
}
