/*
 * Wires the Chegss task into the routed controller and assembles its task list. The provider first
 * creates one ChegssDataSource from the task config. It then chooses builders by the config's
 * flags and adds each built task in order, handing every builder that same data source, the view
 * elements and its own shallow clone of the task config. The assessment builder holds the full
 * setup; the practice, remedial, task-only and new-tutorial builders inherit it and replace only
 * the dataset key, task, sequence controller, view config or tutorial pieces through the virtual
 * Use methods.
 */
using System.Collections.Generic;
using CoreSequence;
using CoreTP;
using JALVOTIA.Core;
using NewMuriHub;
using Stimuli;
using TaskPattern;
using UnityEngine;

namespace Chegss {
    public class ChegssTaskController : MuriRoutedController {
        protected override ITasksProvider CreateTasksProvider() => new ChegssTasksProvider();

        protected override ITaskRunner CreateTaskRunner() => new RemedialTaskRunner();
    }

    /// <summary>
    /// Builds one flow: the new tutorial, or task only, or practice (with remedial after it) and
    /// assessment. Every task shares one data source.
    /// </summary>
    public class ChegssTasksProvider : CoreTasksProvider {
        private ChegssTaskConfig _taskConfig => TaskConfig as ChegssTaskConfig;

        public ChegssDataSource DataSource { get; set; }

        public override void BuildTasks() {
            // The list is rebuilt on each call, and the data source is created before any builder
            // runs, because BuildTask hands DataSource to each builder.
            _tasks = new List<ITask>();
            CreateDataSource();

            // Flags are checked in order: enableNewTutorial wins over taskOnly, and taskOnly wins
            // over the practice and assessment flags. With both of the first two set, only the new
            // tutorial is built.
            if (_taskConfig.enableNewTutorial) {
                BuildTask(new ChegssNewTutorialTaskBuilder());
            } else if (_taskConfig.taskOnly) {
                BuildTask(new ChegssTaskOnlyTaskBuilder());
            } else {
                if (_taskConfig.enablePractice) {
                    BuildTask(new ChegssPracticeTaskBuilder());
                    // Remedial is built only when practice is, and it lands between practice and
                    // assessment. With practice and assessment both off, the list stays empty.
                    if (_taskConfig.enableRemedial) {
                        BuildTask(new ChegssRemedialTaskBuilder());
                    }
                }
                if (_taskConfig.enableAssessment) {
                    BuildTask(new ChegssAssessmentTaskBuilder());
                }
            }
        }

        private void BuildTask(CoreTaskBuilder builder) {
            // Every builder gets the same data source instance, so all tasks look up their
            // datasets from one place.
            builder.DataSource = DataSource;
            // Builders write dataSource and dataset onto the config they receive, so each gets
            // its own shallow clone.
            builder.TaskConfig = _taskConfig.CtpShallowClone<CoreTaskConfig>();
            builder.ViewElements = ViewElements;
            builder.BuilderConfig = null;
            Tasks.Add(builder.BuildTask());
        }

        /// <summary>
        /// Virtual so a subclass can supply another data source; it has to set DataSource before
        /// the builders run. TimingConfig is cast with as, so a timing config of another type
        /// arrives as null.
        /// </summary>
        protected virtual void CreateDataSource() {
            ChegssDataSource dataSource = new ChegssDataSource();
            dataSource.Configure(new ChegssDataSourceConfig {
                UseDifficultyAlgorithm = _taskConfig.useDifficultyAlgorithm,
                ItemSelector = _taskConfig.itemSelector,
                DifficultyAlgorithm = _taskConfig.difficultyAlgorithm,
                TimingConfig = _taskConfig.TimingConfig as ChegssTimingConfig,
                DatasetSourceAsset = _taskConfig.DatasetSourceAsset
            });
            DataSource = dataSource;
        }
    }

    /// <summary>
    /// Builds the assessment task; the other builders below reuse this setup and swap the dataset,
    /// task and trial sequence.
    /// </summary>
    public class ChegssAssessmentTaskBuilder : CoreTaskBuilder {
        protected ChegssTaskConfig _taskConfig => TaskConfig as ChegssTaskConfig;
        protected CoreTaskControllerViewElements _viewElements => ViewElements as CoreTaskControllerViewElements;
        protected ChegssDataSource _dataSource => DataSource as ChegssDataSource;

        protected override CoreGeneralTaskBuilder BaseBuilder() {
            // The infinite sequence algorithm is the assessment's. Practice and remedial keep this
            // algorithm and only add an algorithm config on top of it.
            CoreGeneralTaskBuilder builder = base.BaseBuilder();
            builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());

            // dataSource and dataset are written onto this builder's clone before SetTaskConfig.
            // Because UseDataset is virtual, a subclass changes the dataset by key alone.
            _taskConfig.dataSource = _dataSource;
            _taskConfig.dataset = UseDataset(_dataSource);
            builder.SetTaskConfig(_taskConfig);

            builder.SetItemConfigurator(new ChegssItemConfigurator());
            // The item configurator gets the same dataset as the task config, plus the timing
            // config (null if it is not a ChegssTimingConfig) and the master volume.
            builder.SetItemConfiguratorConfig(new ChegssItemConfiguratorConfig {
                dataset = _taskConfig.dataset,
                timingConfig = _taskConfig.TimingConfig as ChegssTimingConfig,
                masterVolume = _taskConfig.MasterVolume
            });
            // The assessment shows progress; practice and its subclasses replace this with a view
            // config that has no progress.
            builder.SetTaskViewConfig(UseTaskViewConfig(true));
            return builder;
        }

        /// <summary>
        /// Assessment, task-only and new-tutorial tasks all read the dataset under "default".
        /// </summary>
        protected virtual ChegssDataset UseDataset(ChegssDataSource dataSource) => dataSource.DatasetWithKey("default");

        protected virtual ITaskViewConfig UseTaskViewConfig(bool includeProgess = false) =>
            new ChegssTaskViewConfig { includeProgess = includeProgess };

        protected override GeneralTask UseTask() => new ChegssTask();

        protected override GeneralTaskView UseTaskView() => new ChegssTaskView();

        protected override ITaskViewElements UseTaskViewElements() => _viewElements.TaskElements;

        protected override GeneralTaskTrial UseTrial() => new ChegssTaskTrial();

        protected override GeneralTrialSequenceController UseTrialSequenceController() => new ChegssTrialSequenceController();

        protected override GeneralTaskView UseStimulusView() => new ChegssStimulusView();

        protected override ITaskViewElements UseStimulusViewElements() => _viewElements.TaskElements.StimulusViewElements;

        protected override GeneralTaskResponder UseResponder() => new ChegssResponder();

        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null) =>
            new ChegssResponderConfig { timingConfig = timingConfig as ChegssTimingConfig };

        protected override GeneralTaskResponseView UseResponseView() => new ChegssResponseView();

        protected override ITaskViewElements UseResponseViewElements() => _viewElements.TaskElements.ResponseViewElements;

        protected override ICoreTaskLoggingMeta UseLoggingMeta() => _taskConfig.LoggingMeta;

        protected override ICoreTaskLogger UseTaskLogger() => new ChegssTaskLogger();

        protected override GeneralTaskTrialLogger UseTrialLogger() => new ChegssTrialLogger();

        protected override GeneralTaskSummaryLogger UseSummaryLogger() => new ChegssSummaryLogger();

        protected override GeneralTaskAccumulator UseAccumulator() => new ChegssAccumulator();

        /// <summary>
        /// Tutorials for this task are looked up under the key "task"; practice and remedial
        /// override this with their own keys.
        /// </summary>
        protected override ICoreTaskTros UseCoreTaskTros() => new MuriTutorialTros();

        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig() =>
            new MuriTutorialsTrosConfig { tutorialKeys = new string[] { "task" } };
    }

    /// <summary>
    /// Practice runs its whole dataset once with the practice sequence, which waits for the answer
    /// without a timeout.
    /// </summary>
    public class ChegssPracticeTaskBuilder : ChegssAssessmentTaskBuilder {
        protected override CoreGeneralTaskBuilder BaseBuilder() {
            CoreGeneralTaskBuilder builder = base.BaseBuilder();
            // This reads the dataset that base.BaseBuilder placed on the config, so it has to
            // follow that call. A practice dataset of 6 trials gives a sequence config of 6.
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(_taskConfig.dataset.NumTrials));
            builder.SetTaskViewConfig(UseTaskViewConfig(false));
            return builder;
        }

        protected override GeneralTask UseTask() => new ChegssPracticeTask();

        protected override GeneralTrialSequenceController UseTrialSequenceController() => new ChegssPracticeTrialSequenceController();

        protected override ChegssDataset UseDataset(ChegssDataSource dataSource) => dataSource.DatasetWithKey("practice");

        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig() =>
            new MuriTutorialsTrosConfig { tutorialKeys = new string[] { "practice" } };
    }

    /// <summary>
    /// Remedial keeps practice's sequence controller, algorithm config and view config. It swaps
    /// the dataset, the tutorial key and the task, whose FailedPractice is always false.
    /// </summary>
    public class ChegssRemedialTaskBuilder : ChegssPracticeTaskBuilder {
        protected override GeneralTask UseTask() => new ChegssRemedialTask();

        protected override ChegssDataset UseDataset(ChegssDataSource dataSource) => dataSource.DatasetWithKey("remedial");

        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig() =>
            new MuriTutorialsTrosConfig { tutorialKeys = new string[] { "remedial" } };
    }

    /// <summary>
    /// Task-only keeps every assessment choice (default dataset, infinite sequence, progress shown,
    /// "task" tutorial) and swaps only the task.
    /// </summary>
    public class ChegssTaskOnlyTaskBuilder : ChegssAssessmentTaskBuilder {
        protected override GeneralTask UseTask() => new ChegssTaskOnlyTask();
    }

    /// <summary>
    /// The tutorial is part of the task, stepped by the tutorial sequence of the stage's context.
    /// </summary>
    public class ChegssNewTutorialTaskBuilder : ChegssAssessmentTaskBuilder {
        /// <summary>
        /// No Tros is attached here; the tutorial steps come from the sequence controller below
        /// instead.
        /// </summary>
        protected override ICoreTaskTros UseCoreTaskTros() => null;

        protected override GeneralTrialSequenceController UseTrialSequenceController() =>
            new ChegssTutorialTrialSequenceController(GlobalServiceProvider.GetContextId<ChegssTaskStageInfo>());
    }

    public class ChegssTaskControllerViewElements : CoreTaskControllerViewElements {
        [SerializeField] public ChegssDatasetSourceCollectionAsset datasetSourceCollectionAsset;
    }
}
