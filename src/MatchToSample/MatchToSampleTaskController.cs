/*
 * Decides which MatchToSample tasks run, and in what order, from flags on the task config. It
 * builds each task through its builder and gives every builder the same data source and view
 * elements, each with its own clone of the config. The controller plugs in this provider together
 * with a RemedialTaskRunner.
 */
using System.Collections.Generic;
using CoreTP;
using JALVOTIA.Core;
using NewMuriHub;
using TaskPattern;

namespace MatchToSample {
    public class MatchToSampleTaskController : MuriRoutedController {
        protected override ITasksProvider CreateTasksProvider() {
            return new MatchToSampleTasksProvider();
        }

        protected override ITaskRunner CreateTaskRunner() {
            return new RemedialTaskRunner();
        }
    }

    /// <summary>
    /// Builds one flow: the new tutorial, or task only, or practice (with remedial after it) and
    /// assessment. Every task shares one data source.
    /// </summary>
    public class MatchToSampleTasksProvider : CoreTasksProvider {
        private MatchToSampleTaskConfig _taskConfig => TaskConfig as MatchToSampleTaskConfig;

        public MatchToSampleDataSource DataSource { get; set; }

        public override void BuildTasks() {
            _tasks = new List<ITask>();
            // The data source has to exist before any builder is configured, because
            // ConfigureBuilder hands each builder the DataSource property.
            CreateDataSource();

            // The new tutorial wins over taskOnly, and either one replaces the whole practice and
            // assessment flow; with every flag off, no task is built.
            if (_taskConfig.enableNewTutorial) {
                BuildTask(new MatchToSampleNewTutorialTaskBuilder());
            } else if (_taskConfig.taskOnly) {
                BuildTask(new MatchToSampleTaskOnlyTaskBuilder());
            } else {
                if (_taskConfig.enablePractice) {
                    BuildTask(new MatchToSamplePracticeTaskBuilder());
                    // Remedial is built only when practice is enabled too, and it always lands
                    // between practice and assessment.
                    if (_taskConfig.enableRemedial) {
                        BuildTask(new MatchToSampleRemedialTaskBuilder());
                    }
                }
                if (_taskConfig.enableAssessment) {
                    BuildTask(new MatchToSampleAssessmentTaskBuilder());
                }
            }
        }

        private void BuildTask(CoreTaskBuilder builder) {
            Tasks.Add(ConfigureBuilder(builder).BuildTask());
        }

        protected CoreTaskBuilder ConfigureBuilder(CoreTaskBuilder builder) {
            builder.DataSource = DataSource;
            // Builders write dataSource and dataset onto the config they receive, so each gets
            // its own shallow clone.
            builder.TaskConfig = _taskConfig.CtpShallowClone<CoreTaskConfig>();
            builder.ViewElements = ViewElements;
            builder.BuilderConfig = null;
            return builder;
        }

        protected virtual void CreateDataSource() {
            MatchToSampleDataSource dataSource = new MatchToSampleDataSource();
            // The difficulty, item selector, timing and dataset asset settings are read once from
            // the provider's config, and the resulting object is the one every task of the flow
            // receives.
            dataSource.Configure(new MatchToSampleDataSourceConfig {
                UseDifficultyAlgorithm = _taskConfig.useDifficultyAlgorithm,
                ItemSelector = _taskConfig.itemSelector,
                DifficultyAlgorithm = _taskConfig.difficultyAlgorithm,
                TimingConfig = _taskConfig.TimingConfig as MatchToSampleTimingConfig,
                DatasetSourceAsset = _taskConfig.DatasetSourceAsset
            });
            DataSource = dataSource;
        }
    }
}
