/*
 * Assembles each MatchToSample task by overriding the factory methods of CoreTaskBuilder with
 * MatchToSample task, view, responder, logger and accumulator classes. The assessment builder's
 * BaseBuilder does the shared setup. It asks the virtual UseDataset for a dataset and stores it on
 * the config before the item configurator reads it back. The practice, remedial, task-only and
 * tutorial builders inherit that setup. Each overrides only the dataset key, task class, stimulus
 * view, trial sequence controller or tutorial keys it needs.
 */
using CoreSequence;
using CoreTP;
using JALVOTIA.Core;
using Stimuli;
using TaskPattern;

namespace MatchToSample {
    /// <summary>
    /// Builds the assessment task; the practice, remedial, task-only and tutorial builders below
    /// reuse this setup and swap the dataset and task.
    /// </summary>
    public class MatchToSampleAssessmentTaskBuilder : CoreTaskBuilder {
        /// <summary>
        /// Each of these casts with "as", so a TaskConfig, ViewElements or DataSource of another
        /// type gives null, and the first member access on it throws.
        /// </summary>
        protected MatchToSampleTaskConfig _taskConfig => TaskConfig as MatchToSampleTaskConfig;
        protected CoreTaskControllerViewElements _viewElements => ViewElements as CoreTaskControllerViewElements;
        protected MatchToSampleDataSource _dataSource => DataSource as MatchToSampleDataSource;

        protected override CoreGeneralTaskBuilder BaseBuilder() {
            CoreGeneralTaskBuilder builder = base.BaseBuilder();
            builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());

            // Stored on the config before SetTaskConfig so the task sees them. Each subclass's
            // UseDataset picks the dataset.
            _taskConfig.dataSource = _dataSource;
            // UseDataset is virtual, so this call already returns the subclass's choice: "default"
            // here, "practice" or "remedial" in the builders below.
            _taskConfig.dataset = UseDataset(_dataSource);
            builder.SetTaskConfig(_taskConfig);

            builder.SetItemConfigurator(new MatchToSampleItemConfigurator());
            // The dataset is read back from the config filled in just above, so this must stay
            // after that assignment; timingConfig is null when the config's timing is not a
            // MatchToSampleTimingConfig.
            builder.SetItemConfiguratorConfig(new MatchToSampleItemConfiguratorConfig {
                dataset = _taskConfig.dataset,
                timingConfig = _taskConfig.TimingConfig as MatchToSampleTimingConfig,
                masterVolume = _taskConfig.MasterVolume
            });
            // The assessment shows progress; the practice builder calls this again with false
            // after base.BaseBuilder returns, so its value is the last one set.
            builder.SetTaskViewConfig(UseTaskViewConfig(true));
            return builder;
        }

        protected virtual MatchToSampleDataset UseDataset(MatchToSampleDataSource dataSource) =>
            dataSource.DatasetWithKey("default");

        /// <summary>
        /// Called with no argument, the progress display stays off.
        /// </summary>
        protected virtual ITaskViewConfig UseTaskViewConfig(bool includeProgess = false) =>
            new MatchToSampleTaskViewConfig { includeProgess = includeProgess };

        protected override GeneralTask UseTask() => new MatchToSampleTask();

        protected override GeneralTaskView UseTaskView() => new MatchToSampleTaskView();

        protected override ITaskViewElements UseTaskViewElements() => _viewElements.TaskElements;

        protected override GeneralTaskTrial UseTrial() => new MatchToSampleTaskTrial();

        protected override GeneralTrialSequenceController UseTrialSequenceController() =>
            new MatchToSampleTrialSequenceController();

        protected override GeneralTaskView UseStimulusView() => new MatchToSampleStimulusView();

        protected override ITaskViewElements UseStimulusViewElements() => _viewElements.TaskElements.StimulusViewElements;

        protected override GeneralTaskResponder UseResponder() => new MatchToSampleResponder();

        /// <summary>
        /// The cast gives null when the timing config passed in is null or of another type.
        /// </summary>
        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null) =>
            new MatchToSampleResponderConfig { timingConfig = timingConfig as MatchToSampleTimingConfig };

        protected override GeneralTaskResponseView UseResponseView() => new MatchToSampleResponseView();

        protected override ITaskViewElements UseResponseViewElements() => _viewElements.TaskElements.ResponseViewElements;

        protected override ICoreTaskLoggingMeta UseLoggingMeta() => _taskConfig.LoggingMeta;

        protected override ICoreTaskLogger UseTaskLogger() => new MatchToSampleTaskLogger();

        protected override GeneralTaskTrialLogger UseTrialLogger() => new MatchToSampleTrialLogger();

        protected override GeneralTaskSummaryLogger UseSummaryLogger() => new MatchToSampleSummaryLogger();

        protected override GeneralTaskAccumulator UseAccumulator() => new MatchToSampleAccumulator();

        /// <summary>
        /// Both the assessment and the task-only builder show the "task" tutorial; practice and
        /// remedial override only the key.
        /// </summary>
        protected override ICoreTaskTros UseCoreTaskTros() => new MuriTutorialTros();

        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig() =>
            new MuriTutorialsTrosConfig { tutorialKeys = new string[] { "task" } };
    }

    /// <summary>
    /// Practice runs its whole dataset once, in a simple sequence, with the practice stimulus view.
    /// </summary>
    public class MatchToSamplePracticeTaskBuilder : MatchToSampleAssessmentTaskBuilder {
        protected override CoreGeneralTaskBuilder BaseBuilder() {
            CoreGeneralTaskBuilder builder = base.BaseBuilder();
            // NumTrials comes from the dataset that base.BaseBuilder has just stored on the
            // config, so this must follow that call; a practice dataset of 8 trials gives a
            // sequence of 8.
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(_taskConfig.dataset.NumTrials));
            builder.SetTaskViewConfig(UseTaskViewConfig(false));
            return builder;
        }

        protected override GeneralTask UseTask() => new MatchToSamplePracticeTask();

        protected override GeneralTaskView UseStimulusView() => new MatchToSamplePracticeStimulusView();

        protected override MatchToSampleDataset UseDataset(MatchToSampleDataSource dataSource) =>
            dataSource.DatasetWithKey("practice");

        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig() =>
            new MuriTutorialsTrosConfig { tutorialKeys = new string[] { "practice" } };
    }

    /// <summary>
    /// Runs the practice setup (whole dataset once, no progress, practice stimulus view) on the
    /// "remedial" dataset, with its own task class and tutorial key.
    /// </summary>
    public class MatchToSampleRemedialTaskBuilder : MatchToSamplePracticeTaskBuilder {
        protected override GeneralTask UseTask() => new MatchToSampleRemedialTask();

        protected override MatchToSampleDataset UseDataset(MatchToSampleDataSource dataSource) =>
            dataSource.DatasetWithKey("remedial");

        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig() =>
            new MuriTutorialsTrosConfig { tutorialKeys = new string[] { "remedial" } };
    }

    /// <summary>
    /// Keeps every part of the assessment setup, including the "default" dataset, the "task"
    /// tutorial and the progress display, and changes only the task class.
    /// </summary>
    public class MatchToSampleTaskOnlyTaskBuilder : MatchToSampleAssessmentTaskBuilder {
        protected override GeneralTask UseTask() => new MatchToSampleTaskOnlyTask();
    }

    /// <summary>
    /// The tutorial is part of the task: its sequence controller steps through the tutorial of
    /// the stage's context, with no separate tutorial screens.
    /// </summary>
    public class MatchToSampleNewTutorialTaskBuilder : MatchToSampleAssessmentTaskBuilder {
        protected override ICoreTaskTros UseCoreTaskTros() => null;

        /// <summary>
        /// The context id is read from GlobalServiceProvider at the moment the builder asks for the
        /// controller, so it is the context current at build time.
        /// </summary>
        protected override GeneralTrialSequenceController UseTrialSequenceController() =>
            new SimpleStimResponseTutorialTrialSequenceController<string>(
                GlobalServiceProvider.GetContextId<MatchToSampleTaskStageInfo>());
    }
}
