/*
 * Builds and runs the span blocks. The controller hands its config to CoreSpanTasks, which creates
 * one data source from the config and the scene's stimulus sets. It then builds either the single
 * phase named by taskOnlyType or, with TaskOnlyType.None, optional practice and remedial blocks
 * followed by the assessment. Each block comes from a builder subclass that chooses only the task
 * class and the dataset key. The builder writes the data source and dataset into its own copy of
 * the config, and the controller finishes once every task is done.
 */
using System.Collections.Generic;
using EFMat;
using TaskPattern;
using UnityEngine;

namespace CoreSpan
{
    /// <summary>Runs the span blocks in order; remedial runs only after a failed practice.</summary>
    public class CoreSpanTaskController : EFMatGeneralTaskController
    {
        protected CoreSpanTaskControllerConfig _config => Config as CoreSpanTaskControllerConfig;

        protected override bool IsTaskRunner() => true;

        protected override void AllTasksDone() => ControllerDone();

        protected override void BuildTasks()
        {
            // Tasks is the base controller's member, so the blocks run in the order the builder
            // adds them.
            Tasks = new CoreSpanTasks
            {
                TaskConfig = _config.taskConfig,
                ViewElements = _config.viewElements
            };
            Tasks.BuildTasks();
        }
    }

    public class CoreSpanTaskControllerConfig : ITaskControllerConfig
    {
        public CoreSpanTaskControllerViewElements viewElements;
        public CoreSpanTaskConfig taskConfig;
    }

    /// <summary>Scene references of the span task; the builders look up stimulusSets by key.</summary>
    public class CoreSpanTaskControllerViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public CoreSpanTaskViewElements taskViewElements;
        public List<CoreSpanStimulusSet> stimulusSets;
    }

    public class CoreSpanTaskViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public CoreSpanStimulusViewElements stimulusViewElements;
        public CoreSpanResponseViewElements responseViewElements;
    }

    /// <summary>
    /// Builds the blocks the config asks for: one phase alone, or practice, remedial and the
    /// assessment. All share one data source.
    /// </summary>
    public class CoreSpanTasks : IEFMatTasksBuilder
    {
        private List<ITask> _tasks;

        public CoreSpanTaskConfig TaskConfig { get; set; }
        public CoreSpanTaskControllerViewElements ViewElements { protected get; set; }
        public List<ITask> Tasks => _tasks;
        public int Count => _tasks != null ? _tasks.Count : 0;
        public CoreSpanDataSource DataSource { get; set; }

        public void BuildTasks()
        {
            // Both the list and the data source are made new on each call, so calling this again
            // replaces the earlier blocks.
            _tasks = new List<ITask>();
            CreateDataSource();

            // TaskOnlyType.None matches no case and falls through to the normal order below.
            switch (TaskConfig.taskOnlyType)
            {
                case CoreSpanTaskConfig.TaskOnlyType.Practice:
                    Build(new CoreSpanPracticeTaskBuilder());
                    return;
                case CoreSpanTaskConfig.TaskOnlyType.PracticeAndRemedial:
                    Build(new CoreSpanPracticeTaskBuilder());
                    Build(new CoreSpanRemedialTaskBuilder());
                    return;
                case CoreSpanTaskConfig.TaskOnlyType.Assessment:
                    Build(new CoreSpanAssessmentTaskBuilder());
                    return;
            }

            // Remedial is built only inside the practice branch. enableRemedial without
            // enablePractice gives just the assessment, and with practice on and remedial off the
            // order is practice, then assessment.
            if (TaskConfig.enablePractice)
            {
                Build(new CoreSpanPracticeTaskBuilder());
                if (TaskConfig.enableRemedial)
                {
                    Build(new CoreSpanRemedialTaskBuilder());
                }
            }
            // Unless one phase is run alone, the assessment is always built last.
            Build(new CoreSpanAssessmentTaskBuilder());
        }

        /// <summary>Each builder gets its own copy of the config, since it writes the dataset into it.</summary>
        private void Build(CoreSpanAssessmentTaskBuilder builder)
        {
            // Every builder gets the same DataSource instance, so all blocks read datasets from
            // one source.
            builder.DataSource = DataSource;
            builder.TaskConfig = EFMatCloneUtil.ShallowClone(TaskConfig);
            builder.ViewElements = ViewElements;
            // Blocks are appended in build order, which is the order they run.
            _tasks.Add(builder.BuildTask());
        }

        private void CreateDataSource()
        {
            DataSource = new CoreSpanDataSource();
            // The stimulus set, algorithm, fixed sequences and custom practice and remedial
            // strings all go to the data source, which supplies the datasets the builders ask for
            // by key.
            DataSource.Configure(new CoreSpanDataSourceConfig
            {
                stimulusSet = StimulusSetWithKey(TaskConfig.stimulusSetKey),
                difficultyAlgorithm = TaskConfig.difficultyAlgorithm,
                sequences = TaskConfig.sequences,
                customPracticeTrials = TaskConfig.customPracticeTrials,
                customRemedialTrials = TaskConfig.customRemedialTrials
            });
        }

        /// <summary>The first set with the key; null when none has it.</summary>
        private CoreSpanStimulusSet StimulusSetWithKey(string key)
        {
            // Null entries are skipped, and a null ViewElements or list also yields null instead
            // of throwing.
            return ViewElements?.stimulusSets?.Find(x => x != null && x.key == key);
        }
    }

    /// <summary>
    /// Builds the assessment block over the "assessment" dataset: an open sequence of trials that
    /// ends with the dataset, each run by CoreSpanTrialSequenceController.
    /// </summary>
    public class CoreSpanAssessmentTaskBuilder : EFMatTaskBuilder
    {
        protected CoreSpanTaskConfig _taskConfig => TaskConfig as CoreSpanTaskConfig;
        protected CoreSpanTaskControllerViewElements _viewElements => ViewElements as CoreSpanTaskControllerViewElements;
        protected CoreSpanDataSource _dataSource => DataSource as CoreSpanDataSource;

        protected override GeneralTaskBuilder BaseBuilder()
        {
            GeneralTaskBuilder builder = base.BaseBuilder();
            builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());
            // These writes go into this builder's own copy of the config, which is why Build
            // clones it first.
            _taskConfig.dataSource = _dataSource;
            // The dataset is chosen by key through the overridable UseDataset, so it is
            // "assessment" here and "practice" or "remedial" in the subclasses.
            _taskConfig.dataset = UseDataset(_dataSource);
            builder.SetTaskConfig(_taskConfig);
            builder.SetItemConfigurator(new CoreSpanItemConfigurator());
            // The item configurator gets the same dataset the task config holds, so the
            // configurator's items and the evaluator come from one dataset.
            builder.SetItemConfiguratorConfig(new CoreSpanItemConfiguratorConfig { dataset = _taskConfig.dataset });
            return builder;
        }

        protected virtual CoreSpanDataset UseDataset(CoreSpanDataSource dataSource) => dataSource.DatasetWithKey("assessment");

        protected override GeneralTask UseTask() => new CoreSpanTask();

        /// <summary>
        /// All blocks use the same scene elements, so practice, remedial and assessment share one
        /// stimulus view and one response view.
        /// </summary>
        protected override ITaskViewElements UseTaskViewElements() => _viewElements.taskViewElements;

        protected override GeneralTaskTrial UseTrial() => new CoreSpanTaskTrial();

        protected override CoreSequence.GeneralTrialSequenceController UseTrialSequenceController() => new CoreSpanTrialSequenceController();

        protected override GeneralTaskView UseStimulusView() => new CoreSpanStimulusView();

        protected override ITaskViewElements UseStimulusViewElements() => _viewElements.taskViewElements.stimulusViewElements;

        protected override GeneralTaskResponseView UseResponseView() => new CoreSpanResponseView();

        protected override ITaskViewElements UseResponseViewElements() => _viewElements.taskViewElements.responseViewElements;

        protected override GeneralTaskTrialLogger UseTrialLogger() => new CoreSpanTrialLogger();

        protected override GeneralTaskSummaryLogger UseSummaryLogger() => new CoreSpanSummaryLogger();

        protected override GeneralTaskAccumulator UseAccumulator() => new CoreSpanAccumulator();
    }

    /// <summary>
    /// Differs from the assessment builder only in its task class and dataset key; the views,
    /// loggers and accumulator are the same.
    /// </summary>
    public class CoreSpanPracticeTaskBuilder : CoreSpanAssessmentTaskBuilder
    {
        protected override GeneralTask UseTask() => new CoreSpanPracticeTask();

        protected override CoreSpanDataset UseDataset(CoreSpanDataSource dataSource) => dataSource.DatasetWithKey("practice");
    }

    public class CoreSpanRemedialTaskBuilder : CoreSpanAssessmentTaskBuilder
    {
        protected override GeneralTask UseTask() => new CoreSpanRemedialTask();

        protected override CoreSpanDataset UseDataset(CoreSpanDataSource dataSource) => dataSource.DatasetWithKey("remedial");
    }
}
