/*
 * Builds and runs the n-back task's phases. The controller hands its config's task config and view
 * elements to CoreNBackTasks. That class first creates one data source, applying a starting level
 * and any saved algorithm state, then picks a builder for each phase the config asks for. Each
 * builder gets a shallow clone of the task config, writes its keyed dataset into it and builds a
 * task from the n-back trial, views, loggers and accumulator. When all tasks are done, the
 * controller keeps the last task's output, posts it for feedback through the stage context's
 * notification center when there is one, and ends.
 */
using System;
using System.Collections.Generic;
using CYVETIA.Core;
using EFMat;
using Stimuli;
using TaskPattern;
using UnityEngine;

namespace CoreNBack
{
    /// <summary>
    /// Runs the n-back blocks in order (remedial only after a failed practice). At the end it
    /// hands the last phase's output to the stage context's feedback, when there is one, and ends
    /// when that feedback is done.
    /// </summary>
    public class CoreNBackTaskController : EFMatGeneralTaskController
    {
        protected CoreNBackTaskControllerConfig _config => Config as CoreNBackTaskControllerConfig;

        /// <summary>The output of the last phase run.</summary>
        public ITaskOutput FinalOutput { get; private set; }

        protected override bool IsTaskRunner() => true;

        protected override void AllTasksDone()
        {
            // FinalOutput stays null when no task is current.
            FinalOutput = CurrentTask?.TaskOutput();
            // The stage's context is found by the stage info type; the tutorial builder below
            // looks it up the same way.
            Guid contextId = GlobalServiceProvider.GetContextId<CoreNBackTaskStageInfo>();
            if (GlobalServiceProvider.TryGetResourceFromContext(contextId, "notificationCenter", out NotificationCenter notificationCenter))
            {
                // The listener is added before posting, so a "feedbackDone" raised while the post
                // is being handled is still heard. Both this listener and the post's callback call
                // ControllerDone.
                notificationCenter.AddOneTimeListener("feedbackDone", _ => ControllerDone());
                notificationCenter.PostNotification("stageDoneShowFeedback", FinalOutput, _ => ControllerDone());
                return;
            }
            // Without a notification center in the context, no feedback is shown and the
            // controller ends at once.
            ControllerDone();
        }

        protected override void BuildTasks()
        {
            // TaskConfig and ViewElements must be set before BuildTasks, because building reads
            // both.
            Tasks = new CoreNBackTasks
            {
                TaskConfig = _config.taskConfig,
                ViewElements = _config.viewElements
            };
            Tasks.BuildTasks();
        }
    }

    public class CoreNBackTaskControllerConfig : ITaskControllerConfig
    {
        public CoreNBackTaskControllerViewElements viewElements;
        public CoreNBackTaskConfig taskConfig;
    }

    /// <summary>Scene references of the n-back task; the stimulus set is picked by picture type and key.</summary>
    public class CoreNBackTaskControllerViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public CoreNBackTaskViewElements taskViewElements;
        public List<CoreNBackStimulusSet> stimulusSets;
    }

    public class CoreNBackTaskViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public CoreNBackStimulusViewElements stimulusViewElements;
        public CoreNBackResponseViewElements responseViewElements;
    }

    /// <summary>
    /// Builds the blocks the config asks for: the tutorial alone, one phase alone, or practice,
    /// remedial and the assessment. All share one data source.
    /// </summary>
    public class CoreNBackTasks : IEFMatTasksBuilder
    {
        /// <summary>
        /// Stays null until BuildTasks runs, which is why Count falls back to 0.
        /// </summary>
        private List<ITask> _tasks;

        public CoreNBackTaskConfig TaskConfig { get; set; }
        public CoreNBackTaskControllerViewElements ViewElements { protected get; set; }
        public List<ITask> Tasks => _tasks;
        public int Count => _tasks != null ? _tasks.Count : 0;
        public CoreNBackDataSource DataSource { get; set; }

        public void BuildTasks()
        {
            _tasks = new List<ITask>();
            // Runs before any Build call, since Build hands DataSource to every builder.
            CreateDataSource();

            // Tutorial mode takes precedence over taskOnlyType and the enable flags, and builds
            // just the tutorial block.
            if (TaskConfig.tutorialMode)
            {
                Build(TutorialBuilder());
                return;
            }
            // TaskOnlyType.None matches no case and falls through to the flag-driven path below.
            switch (TaskConfig.taskOnlyType)
            {
                case CoreNBackTaskConfig.TaskOnlyType.Practice:
                    Build(PracticeBuilder());
                    return;
                case CoreNBackTaskConfig.TaskOnlyType.PracticeAndRemedial:
                    Build(PracticeBuilder());
                    Build(RemedialBuilder());
                    return;
                case CoreNBackTaskConfig.TaskOnlyType.Assessment:
                    Build(AssessmentBuilder());
                    return;
            }

            // enableRemedial is read only when practice is enabled. For example, enablePractice
            // false with enableRemedial true builds just the assessment. The assessment is built
            // on every path that reaches this point.
            if (TaskConfig.enablePractice)
            {
                Build(PracticeBuilder());
                if (TaskConfig.enableRemedial)
                {
                    Build(RemedialBuilder());
                }
            }
            Build(AssessmentBuilder());
        }

        /// <summary>The builder of each block kind; a game that plays the task builds its own.</summary>
        protected virtual CoreNBackAssessmentTaskBuilder AssessmentBuilder() => new CoreNBackAssessmentTaskBuilder();

        /// <summary>
        /// The return type is the assessment builder because each phase builder derives from it and
        /// only overrides its task type, dataset key or sequence controller.
        /// </summary>
        protected virtual CoreNBackAssessmentTaskBuilder PracticeBuilder() => new CoreNBackPracticeTaskBuilder();

        protected virtual CoreNBackAssessmentTaskBuilder RemedialBuilder() => new CoreNBackRemedialTaskBuilder();

        protected virtual CoreNBackAssessmentTaskBuilder TutorialBuilder() => new CoreNBackTutorialTaskBuilder();

        /// <summary>Each builder gets its own copy of the config, since it writes the dataset into it.</summary>
        private void Build(CoreNBackAssessmentTaskBuilder builder)
        {
            // DataSource is set before BuildTask, because BaseBuilder reads it through
            // _dataSource.
            builder.DataSource = DataSource;
            builder.TaskConfig = EFMatCloneUtil.ShallowClone(TaskConfig);
            builder.ViewElements = ViewElements;
            _tasks.Add(builder.BuildTask());
        }

        /// <summary>
        /// A starting level from the stage goes to the algorithm first; a saved state (unless the
        /// stage resets it) then carries on from where the user left off.
        /// </summary>
        private void CreateDataSource()
        {
            // A value of 0 or less leaves the algorithm at its own starting level. The starting
            // level is applied before the algorithm reaches the data source together with any
            // saved state.
            if (TaskConfig.startingDifficulty > 0)
            {
                TaskConfig.difficultyAlgorithm.ApplyAlgorithmInput(
                    new Algorithm.AdaptiveDifficultyAlgorithm.IAdaptiveDifficultyAlgorithm.AdaptiveDifficultyAlgorithmInput(TaskConfig.startingDifficulty));
            }
            // Stays at its default when no saved state is used, and is passed to the data source
            // that way.
            LightJson.JsonValue savedState = default;
            // All of these must hold to load a saved state: saving on, no reset, a non-empty key,
            // and a key present in the player's data.
            if (TaskConfig.saveAlgorithmState && !TaskConfig.resetAlgorithmState && !string.IsNullOrEmpty(TaskConfig.algorithmStateKey)
                && RALNOFEN.Users.PlayerData.HasKey(TaskConfig.algorithmStateKey))
            {
                savedState = RALNOFEN.Users.PlayerData.GetJsonValue(TaskConfig.algorithmStateKey);
            }

            DataSource = new CoreNBackDataSource();
            DataSource.Configure(new CoreNBackDataSourceConfig
            {
                stimulusSet = StimulusSet(),
                stimType = TaskConfig.stimType,
                difficultyAlgorithm = TaskConfig.difficultyAlgorithm,
                savedAlgorithmState = savedState,
                numTrials = TaskConfig.numTrials,
                numTargets = TaskConfig.numTargets,
                numLures = TaskConfig.numLures,
                numItemsInStimSet = TaskConfig.numItemsInStimSet,
                fixedPracticeTrials = TaskConfig.fixedPracticeTrials,
                fixedRemedialTrials = TaskConfig.fixedRemedialTrials,
                fixedTutorialTrials = TaskConfig.fixedTutorialTrials
            });
        }

        /// <summary>The set of the stage's picture type, with its key when the stage names one.</summary>
        private CoreNBackStimulusSet StimulusSet()
        {
            // Returns the first match, or null when none matches or when ViewElements or its list
            // is null. An empty stimulusSetKey matches any key, so for a given picture type the
            // first set of that type in the list wins.
            return ViewElements?.stimulusSets?.Find(x => x != null && x.stimType == TaskConfig.stimType
                && (string.IsNullOrEmpty(TaskConfig.stimulusSetKey) || x.key == TaskConfig.stimulusSetKey));
        }
    }

    /// <summary>
    /// Builds the assessment over the "assessment" dataset: an open sequence of pictures that ends
    /// with the dataset, each run by CoreNBackTrialSequenceController.
    /// </summary>
    public class CoreNBackAssessmentTaskBuilder : EFMatTaskBuilder
    {
        protected CoreNBackTaskConfig _taskConfig => TaskConfig as CoreNBackTaskConfig;
        protected CoreNBackTaskControllerViewElements _viewElements => ViewElements as CoreNBackTaskControllerViewElements;
        protected CoreNBackDataSource _dataSource => DataSource as CoreNBackDataSource;

        protected override GeneralTaskBuilder BaseBuilder()
        {
            GeneralTaskBuilder builder = base.BaseBuilder();
            builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());
            // The data source and the dataset are written into this builder's own clone before
            // SetTaskConfig. The task config and the item configurator therefore carry the same
            // dataset.
            _taskConfig.dataSource = _dataSource;
            _taskConfig.dataset = UseDataset(_dataSource);
            builder.SetTaskConfig(_taskConfig);
            builder.SetItemConfigurator(new CoreNBackItemConfigurator());
            builder.SetItemConfiguratorConfig(new CoreNBackItemConfiguratorConfig
            {
                dataset = _taskConfig.dataset,
                difficultyChangeProperties = _taskConfig.difficultyChangeProperties
            });
            return builder;
        }

        /// <summary>
        /// Each phase builder overrides this to pick its own dataset key: "practice", "remedial" or
        /// "tutorial".
        /// </summary>
        protected virtual CoreNBackDataset UseDataset(CoreNBackDataSource dataSource) => dataSource.DatasetWithKey("assessment");

        protected override GeneralTask UseTask() => new CoreNBackTask();

        protected override ITaskViewElements UseTaskViewElements() => _viewElements.taskViewElements;

        protected override GeneralTaskTrial UseTrial() => new CoreNBackTaskTrial();

        protected override CoreSequence.GeneralTrialSequenceController UseTrialSequenceController() => new CoreNBackTrialSequenceController();

        protected override GeneralTaskView UseStimulusView() => new CoreNBackStimulusView();

        protected override ITaskViewElements UseStimulusViewElements() => _viewElements.taskViewElements.stimulusViewElements;

        protected override GeneralTaskResponseView UseResponseView() => new CoreNBackResponseView();

        protected override ITaskViewElements UseResponseViewElements() => _viewElements.taskViewElements.responseViewElements;

        protected override GeneralTaskTrialLogger UseTrialLogger() => new CoreNBackTrialLogger();

        protected override GeneralTaskSummaryLogger UseSummaryLogger() => new CoreNBackSummaryLogger();

        protected override GeneralTaskAccumulator UseAccumulator() => new CoreNBackAccumulator();
    }

    public class CoreNBackPracticeTaskBuilder : CoreNBackAssessmentTaskBuilder
    {
        protected override GeneralTask UseTask() => new CoreNBackPracticeTask();

        protected override CoreNBackDataset UseDataset(CoreNBackDataSource dataSource) => dataSource.DatasetWithKey("practice");
    }

    public class CoreNBackRemedialTaskBuilder : CoreNBackAssessmentTaskBuilder
    {
        protected override GeneralTask UseTask() => new CoreNBackRemedialTask();

        protected override CoreNBackDataset UseDataset(CoreNBackDataSource dataSource) => dataSource.DatasetWithKey("remedial");
    }

    /// <summary>The tutorial block, stepped through by the parallel tutorial of the stage's context.</summary>
    public class CoreNBackTutorialTaskBuilder : CoreNBackAssessmentTaskBuilder
    {
        /// <summary>
        /// The tutorial reuses the practice task type, but runs over the "tutorial" dataset and its
        /// own sequence controller.
        /// </summary>
        protected override GeneralTask UseTask() => new CoreNBackPracticeTask();

        protected override CoreNBackDataset UseDataset(CoreNBackDataSource dataSource) => dataSource.DatasetWithKey("tutorial");

        /// <summary>
        /// The sequence controller gets the context id of the n-back stage info, the same context
        /// AllTasksDone looks up.
        /// </summary>
        protected override CoreSequence.GeneralTrialSequenceController UseTrialSequenceController() =>
            new CoreNBackTutorialSequenceController(GlobalServiceProvider.GetContextId<CoreNBackTaskStageInfo>());
    }
}
