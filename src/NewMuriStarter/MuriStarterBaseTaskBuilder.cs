/*
 * Supplies the parts shared by every starter task: task, views, trial, trial sequence controller,
 * responder, loggers and accumulator. BaseBuilder also sets an infinite sequence algorithm. The
 * three properties reinterpret the builder's TaskConfig, ViewElements and DataSource through
 * as-casts, so a mismatched type yields null rather than failing at the cast. The dataset and item
 * configurator hooks return null or a bare configurator here; the assessment builder and its
 * subclasses supply the real ones.
 */
using CoreSequence;
using JALVOTIA.Core;
using TaskPattern;

namespace NewMuriStarter {
public class MuriStarterBaseTaskBuilder : CoreTaskBuilder {
    protected MuriStarterTaskConfig _taskConfig => TaskConfig as MuriStarterTaskConfig;

    protected CoreTaskControllerViewElements _viewElements =>
        ViewElements as CoreTaskControllerViewElements;

    protected MuriStarterDataSource _dataSource => DataSource as MuriStarterDataSource;

    protected override CoreGeneralTaskBuilder BaseBuilder() {
        CoreGeneralTaskBuilder builder = base.BaseBuilder();

        builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());

        return builder;
    }

    // Task MVDC items
    protected override GeneralTask UseTask() {
        return new MuriStarterTask();
    }

    protected override GeneralTaskView UseTaskView() {
        return new MuriStarterTaskView();
    }

    /// <summary>
    /// includeProgess defaults to false. The practice builder calls this without an argument, so
    /// the shown callers leave progress off.
    /// </summary>
    protected virtual MuriStarterTaskViewConfig UseTaskViewConfig(bool includeProgess = false) {
        MuriStarterTaskViewConfig config = new MuriStarterTaskViewConfig() {
            includeProgess = includeProgess
        };
        return config;
    }

    protected override ITaskViewElements UseTaskViewElements() {
        // The view element getters require ViewElements to be a CoreTaskControllerViewElements;
        // otherwise _viewElements is null and these lines throw. The stimulus and response
        // elements are nested inside TaskElements.
        return _viewElements.TaskElements;
    }

    protected override GeneralTaskTrial UseTrial() {
        MuriStarterTaskTrial trial = new MuriStarterTaskTrial();

        return trial;
    }

    protected override GeneralTrialSequenceController UseTrialSequenceController() {
        return new MuriStarterTrialSequenceController();
    }

    // Stimulus MVDC items
    protected override GeneralTaskView UseStimulusView() {
        MuriStarterStimulusView stimView = new MuriStarterStimulusView();

        return stimView;
    }

    protected override ITaskViewElements UseStimulusViewElements() {
        return _viewElements.TaskElements.StimulusViewElements;
    }

    // Response MVDC items
    protected override GeneralTaskResponder UseResponder() {
        MuriStarterResponder responder = new MuriStarterResponder();

        return responder;
    }

    protected override GeneralTaskResponseView UseResponseView() {
        MuriStarterResponseView responseView = new MuriStarterResponseView();

        return responseView;
    }

    protected override GeneralTaskResponderConfig UseResponderConfig(
            ITaskTimingConfig timingConfig = null) {
        // This is an as-cast, so a timing config of any other type leaves timingConfig null
        // instead of failing here.
        MuriStarterResponderConfig responderConfig = new MuriStarterResponderConfig() {
            timingConfig = timingConfig as MuriStarterTimingConfig
        };

        return responderConfig;
    }

    protected override ITaskViewElements UseResponseViewElements() {
        return _viewElements.TaskElements.ResponseViewElements;
    }

    protected override ICoreTaskLoggingMeta UseLoggingMeta() {
        // The logging meta comes from the task config, so it follows whichever config clone this
        // builder was given.
        return _taskConfig.LoggingMeta;
    }

    protected override ICoreTaskLogger UseTaskLogger() {
        return new MuriStarterTaskLogger();
    }

    protected override GeneralTaskTrialLogger UseTrialLogger() {
        MuriStarterTrialLogger trialLogger = new MuriStarterTrialLogger();

        return trialLogger;
    }

    protected override GeneralTaskSummaryLogger UseSummaryLogger() {
        MuriStarterSummaryLogger summaryLogger = new MuriStarterSummaryLogger();

        return summaryLogger;
    }

    // ItemConfigurator
    protected virtual MuriStarterDataset UseDataset(
            MuriStarterDataSource dataSource) {
        // The base version returns null. The assessment builder and its subclasses override it to
        // choose a dataset key.
        return null;
    }

    // ItemConfigurator required when using datasetitem
    protected override ITaskItemConfigurator UseItemConfigurator() {
        // Both hooks return null because the assessment builder passes the configurator and its
        // config to the builder directly, through SetItemConfigurator and
        // SetItemConfiguratorConfig.
        return null;
    }

    protected override ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig() {
        return null;
    }

    /// <summary>
    /// stimTypeKey is not read. Every call returns a fresh configurator with no key-specific setup.
    /// </summary>
    protected virtual MuriStarterItemConfigurator ItemConfiguratorWithKey(string stimTypeKey) {
        MuriStarterItemConfigurator itemConfig =
            new MuriStarterItemConfigurator();

        return itemConfig;
    }

    protected virtual MuriStarterItemConfiguratorConfig ItemConfiguratorConfig(
            MuriStarterDataset dataset) {
        // The configurator later reads Trials and Algorithm from this dataset, so it must be
        // non-null when a trial is set.
        return new MuriStarterItemConfiguratorConfig() {
            dataset = dataset
        };
    }

    // Accumulator
    protected override GeneralTaskAccumulator UseAccumulator() {
        MuriStarterAccumulator accumulator = new MuriStarterAccumulator();

        return accumulator;
    }
}
}
