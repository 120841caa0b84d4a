using System.Collections.Generic;
using CoreSequence;
using CoreTP;
using JALVOTIA.Core;
using NewMuriHub;
using Stimuli;
using TaskPattern;
using UnityEngine;

namespace CoreGilt {
    public class CoreGiltTaskController : MuriRoutedController {
        protected override ITasksProvider CreateTasksProvider() => new CoreGiltTasksProvider();

        /// <summary>Runs go through RemedialTaskRunner, so remedial follows a failed practice.</summary>
        protected override ITaskRunner CreateTaskRunner() => new RemedialTaskRunner();
    }

    public class CoreGiltTaskControllerViewElements : CoreTaskControllerViewElements {
        /// <summary>Keyed letter sets, assigned in the inspector.</summary>
        [SerializeField] public CoreGiltDatasetSourceCollectionAsset datasetSourceCollectionAsset;
    }

    /// <summary>
    /// Builds the CoreGilt task list from the config flags: the tutorial alone when it is on, else
    /// task-only, or practice (with remedial after it) followed by the assessment when enabled.
    /// Every task shares one data source.
    /// </summary>
    public class CoreGiltTasksProvider : CoreTasksProvider {
        private CoreGiltTaskConfig _taskConfig => TaskConfig as CoreGiltTaskConfig;
        public CoreGiltDataSource DataSource { get; set; }

        public override void BuildTasks() {
            _tasks = new List<ITask>();
            // Every builder gets this data source, so it must exist first.
            CreateDataSource();
            if (_taskConfig.enableNewTutorial) {
                BuildTask(new CoreGiltNewTutorialTaskBuilder());
                return;
            }

            if (_taskConfig.taskOnly) {
                BuildTask(new CoreGiltTaskOnlyTaskBuilder());
                return;
            }

            if (_taskConfig.enablePractice) {
                BuildTask(new CoreGiltPracticeTaskBuilder());
                if (_taskConfig.enableRemedial) {
                    BuildTask(new CoreGiltRemedialTaskBuilder());
                }
            }

            if (_taskConfig.enableAssessment) {
                BuildTask(new CoreGiltAssessmentTaskBuilder());
            }
        }

        private void BuildTask(CoreTaskBuilder builder) {
            Tasks.Add(ConfigureBuilder(builder).BuildTask());
        }

        /// <summary>
        /// Each builder gets its own shallow clone of the config, since builders write the data
        /// source and dataset onto it.
        /// </summary>
        protected CoreTaskBuilder ConfigureBuilder(CoreTaskBuilder builder) {
            builder.DataSource = DataSource;
            builder.TaskConfig = CoreTPCloneUtil.CtpShallowClone<CoreTaskConfig>(_taskConfig);
            builder.ViewElements = ViewElements;
            builder.BuilderConfig = null;
            return builder;
        }

        protected virtual void CreateDataSource() {
            CoreGiltDataSource dataSource = new CoreGiltDataSource();
            dataSource.Configure(new CoreGiltDataSourceConfig {
                UseDifficultyAlgorithm = _taskConfig.useDifficultyAlgorithm,
                ItemSelector = _taskConfig.itemSelector,
                DifficultyAlgorithm = _taskConfig.difficultyAlgorithm,
                TimingConfig = _taskConfig.TimingConfig as CoreGiltTimingConfig,
                DatasetSourceAsset = _taskConfig.DatasetSourceAsset
            });
            DataSource = dataSource;
        }
    }

    /// <summary>
    /// Builds the assessment over the "default" dataset: the stimulus view shows the letter, the
    /// response view takes the choice, and trials come from the item configurator as an open
    /// sequence that ends with the dataset.
    /// </summary>
    public class CoreGiltAssessmentTaskBuilder : CoreTaskBuilder {
        protected CoreGiltTaskConfig _taskConfig => TaskConfig as CoreGiltTaskConfig;
        protected CoreTaskControllerViewElements _viewElements => ViewElements as CoreTaskControllerViewElements;
        protected CoreGiltDataSource _dataSource => DataSource as CoreGiltDataSource;

        protected override CoreGeneralTaskBuilder BaseBuilder() {
            CoreGeneralTaskBuilder builder = base.BaseBuilder();
            builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());
            _taskConfig.dataSource = _dataSource;
            _taskConfig.dataset = UseDataset(_dataSource);
            builder.SetTaskConfig(_taskConfig);
            builder.SetItemConfigurator(new CoreGiltItemConfigurator());
            builder.SetItemConfiguratorConfig(new CoreGiltItemConfiguratorConfig {
                dataset = _taskConfig.dataset,
                timingConfig = _taskConfig.TimingConfig as CoreGiltTimingConfig
            });
            builder.SetTaskViewConfig(UseTaskViewConfig(true));
            return builder;
        }

        protected virtual CoreGiltDataset UseDataset(CoreGiltDataSource dataSource) =>
            dataSource.DatasetWithKey("default");

        protected virtual ITaskViewConfig UseTaskViewConfig(bool includeProgess = false) =>
            new CoreGiltTaskViewConfig { includeProgess = includeProgess };

        protected override GeneralTask UseTask() => new CoreGiltTask();

        protected override ITaskViewElements UseTaskViewElements() => _viewElements.TaskElements;

        protected override GeneralTaskTrial UseTrial() => new CoreGiltTaskTrial();

        protected override GeneralTrialSequenceController UseTrialSequenceController() =>
            new CoreGiltTrialSequenceController();

        protected override GeneralTaskView UseStimulusView() => new CoreGiltStimulusView();

        protected override ITaskViewElements UseStimulusViewElements() => _viewElements.TaskElements.StimulusViewElements;

        protected override GeneralTaskResponder UseResponder() => new CoreGiltResponder();

        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null) =>
            new CoreGiltResponderConfig { timingConfig = timingConfig as CoreGiltTimingConfig };

        protected override GeneralTaskResponseView UseResponseView() => new CoreGiltResponseView();

        protected override ITaskViewElements UseResponseViewElements() => _viewElements.TaskElements.ResponseViewElements;

        protected override ICoreTaskLoggingMeta UseLoggingMeta() => _taskConfig.LoggingMeta;

        protected override ICoreTaskLogger UseTaskLogger() => new CoreGiltTaskLogger();

        protected override GeneralTaskTrialLogger UseTrialLogger() => new CoreGiltTrialLogger();

        protected override GeneralTaskSummaryLogger UseSummaryLogger() => new CoreGiltSummaryLogger();

        protected override GeneralTaskAccumulator UseAccumulator() => new CoreGiltAccumulator();
    }

    /// <summary>The task view's settings: whether it shows the progress through the block.</summary>
    public class CoreGiltTaskViewConfig : ITaskViewConfig {
        public bool includeProgess;
    }

    /// <summary>
    /// Practice runs at most as many trials as the letter set lists, over the "practice" dataset,
    /// after its tutorial screen.
    /// </summary>
    public class CoreGiltPracticeTaskBuilder : CoreGiltAssessmentTaskBuilder {
        protected override CoreGeneralTaskBuilder BaseBuilder() {
            CoreGeneralTaskBuilder builder = base.BaseBuilder();
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(_taskConfig.dataset.NumTrials));
            builder.SetTaskViewConfig(UseTaskViewConfig(false));
            return builder;
        }

        protected override GeneralTask UseTask() => new CoreGiltPracticeTask();

        protected override CoreGiltDataset UseDataset(CoreGiltDataSource dataSource) =>
            dataSource.DatasetWithKey("practice");

        protected override ICoreTaskTros UseCoreTaskTros() => new MuriTutorialTros();

        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig() =>
            new MuriTutorialsTrosConfig { tutorialKeys = new string[] { "practice" } };
    }

    /// <summary>The practice setup over the "remedial" dataset and tutorial key.</summary>
    public class CoreGiltRemedialTaskBuilder : CoreGiltPracticeTaskBuilder {
        protected override GeneralTask UseTask() => new CoreGiltRemedialTask();

        protected override CoreGiltDataset UseDataset(CoreGiltDataSource dataSource) =>
            dataSource.DatasetWithKey("remedial");

        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig() =>
            new MuriTutorialsTrosConfig { tutorialKeys = new string[] { "remedial" } };
    }

    public class CoreGiltTaskOnlyTaskBuilder : CoreGiltAssessmentTaskBuilder {
        protected override GeneralTask UseTask() => new CoreGiltTaskOnlyTask();
    }

    /// <summary>
    /// The tutorial is part of the task: its sequence controller steps through the tutorial of the
    /// stage's context, with no separate tutorial screens.
    /// </summary>
    public class CoreGiltNewTutorialTaskBuilder : CoreGiltAssessmentTaskBuilder {
        protected override GeneralTrialSequenceController UseTrialSequenceController() =>
            new SimpleStimResponseTutorialTrialSequenceController<string>(
                GlobalServiceProvider.GetContextId<CoreGiltTaskStageInfo>());
    }
}
