/*
 * Assembles the CoreEVT assessment by overriding the base builder's factory hooks so each part of
 * the task is a CoreEVT type. BaseBuilder takes the base builder, sets an infinite-sequence
 * algorithm, and writes the data source and chosen dataset into the task config before handing
 * that config on. The same dataset object then goes into the item configurator's config, so the
 * task and the configurator work on one dataset. The remaining overrides create fresh CoreEVT
 * task, trial, responder, view, logger and accumulator objects, or take view elements from the
 * controller's view elements.
 */
using CoreSequence;
using CoreTP;
using JALVOTIA.Core;
using TaskPattern;

namespace CoreEVT
{
    /// <summary>
    /// Builds the CoreEVT assessment over the dataset each builder picks in UseDataset (here the
    /// "default" one): the response view plays the stimulus and takes the answer, trials come from
    /// the item configurator as an open sequence that ends with the dataset.
    /// </summary>
    public class CoreEVTAssessmentTaskBuilder : CoreTaskBuilder
    {
        /// <summary>
        /// These use as-casts, so each is null when the base property holds another type;
        /// BaseBuilder would then throw at its first use of _taskConfig.
        /// </summary>
        protected CoreEVTTaskConfig _taskConfig => TaskConfig as CoreEVTTaskConfig;
        protected CoreTaskControllerViewElements _viewElements => ViewElements as CoreTaskControllerViewElements;
        protected CoreEVTDataSource _dataSource => DataSource as CoreEVTDataSource;

        protected override CoreGeneralTaskBuilder BaseBuilder()
        {
            CoreGeneralTaskBuilder builder = base.BaseBuilder();
            builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());
            // The dataset must be set here, before the item configurator config below reads
            // _taskConfig.dataset.
            _taskConfig.dataSource = _dataSource;
            // UseDataset is virtual, so a subclass can pick a different dataset key without
            // changing this sequence of steps.
            _taskConfig.dataset = UseDataset(_dataSource);
            builder.SetTaskConfig(_taskConfig);
            builder.SetItemConfigurator(new CoreEVTItemConfigurator());
            builder.SetItemConfiguratorConfig(new CoreEVTItemConfiguratorConfig
            {
                dataset = _taskConfig.dataset,
                timingConfig = _taskConfig.TimingConfig as CoreEVTTimingConfig
            });
            // Passes true, so the assessment shows progress, while the method's own default is
            // false.
            builder.SetTaskViewConfig(UseTaskViewConfig(true));
            return builder;
        }

        protected virtual CoreEVTDataset UseDataset(CoreEVTDataSource dataSource) =>
            dataSource.DatasetWithKey("default");

        protected virtual ITaskViewConfig UseTaskViewConfig(bool includeProgess = false) =>
            new CoreEVTTaskViewConfig { includeProgess = includeProgess };

        protected override GeneralTask UseTask() => new CoreEVTTask();

        protected override ITaskViewElements UseTaskViewElements() => _viewElements.TaskElements;

        protected override GeneralTaskTrial UseTrial() => new CoreEVTTaskTrial();

        protected override GeneralTrialSequenceController UseTrialSequenceController() =>
            new CoreEVTTrialSequenceController();

        protected override ITaskViewElements UseStimulusViewElements() => _viewElements.TaskElements.StimulusViewElements;

        protected override GeneralTaskResponder UseResponder() => new CoreEVTResponder();

        /// <summary>
        /// The as-cast gives a null timingConfig when the timing config passed in is not a
        /// CoreEVTTimingConfig.
        /// </summary>
        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null) =>
            new CoreEVTResponderConfig { timingConfig = timingConfig as CoreEVTTimingConfig };

        protected override GeneralTaskResponseView UseResponseView() => new CoreEVTResponseView();

        protected override ITaskViewElements UseResponseViewElements() => _viewElements.TaskElements.ResponseViewElements;

        protected override ICoreTaskLoggingMeta UseLoggingMeta() => _taskConfig.LoggingMeta;

        protected override ICoreTaskLogger UseTaskLogger() => new CoreEVTTaskLogger();

        protected override GeneralTaskTrialLogger UseTrialLogger() => new CoreEVTTrialLogger();

        protected override GeneralTaskSummaryLogger UseSummaryLogger() => new CoreEVTSummaryLogger();

        protected override GeneralTaskAccumulator UseAccumulator() => new CoreEVTAccumulator();
    }

    /// <summary>The CoreEVT task view's settings: whether it shows the progress through the block.</summary>
    public class CoreEVTTaskViewConfig : ITaskViewConfig
    {
        public bool includeProgess;
    }
}
