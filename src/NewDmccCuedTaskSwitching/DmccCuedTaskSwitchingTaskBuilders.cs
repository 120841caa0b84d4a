/*
 * Builds one Cued Task Switching block. BaseBuilder sets the infinite sequence algorithm, writes
 * the data source and chosen dataset onto the task config, and passes that dataset and the timing
 * config to the item configurator. The Use methods return the task, views, responder, loggers and
 * accumulator. Subclasses change only the dataset key, the task class and the tutorial runner or
 * its key. UseDataset is called from inside BaseBuilder, so an override reads fields its
 * constructor has already set.
 */
using CoreSequence;
using CoreTP;
using JALVOTIA.Core;
using TaskPattern;

namespace NewDmccCuedTaskSwitching {
  /// <summary>
  /// Shared wiring of the Cued Task Switching builders: views, sequence controller, responder, loggers, and the
  /// item configurator over the dataset that each subclass picks in UseDataset. Trials run as an
  /// infinite sequence that ends when the dataset runs out.
  /// </summary>
  public class DmccCuedTaskSwitchingBaseTaskBuilder : CoreTaskBuilder {
    /// <summary>
    /// These three accessors cast with `as`. An object of another type gives null, and the first
    /// member access on it throws.
    /// </summary>
    protected DmccCuedTaskSwitchingTaskConfig _taskConfig => TaskConfig as DmccCuedTaskSwitchingTaskConfig;
    protected DmccCuedTaskSwitchingTaskControllerViewElements _viewElements => ViewElements as DmccCuedTaskSwitchingTaskControllerViewElements;
    protected DmccCuedTaskSwitchingDataSource _dataSource => DataSource as DmccCuedTaskSwitchingDataSource;

    protected override CoreGeneralTaskBuilder BaseBuilder() {
      CoreGeneralTaskBuilder builder = base.BaseBuilder();
      builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());

      // The dataset must be on the config before the item configurator config copies it below.
      // Each builder gets its own config clone from the provider, so these writes stay within this
      // block.
      _taskConfig.dataSource = _dataSource;
      _taskConfig.dataset = UseDataset(_dataSource);
      builder.SetTaskConfig(_taskConfig);

      builder.SetItemConfigurator(new DmccCuedTaskSwitchingItemConfigurator());
      // The item configurator gets the same dataset object that the config holds. A timing config
      // that is not a DmccCuedTaskSwitchingTimingConfig becomes null here.
      builder.SetItemConfiguratorConfig(new DmccCuedTaskSwitchingItemConfiguratorConfig {
        dataset = _taskConfig.dataset,
        timingConfig = _taskConfig.TimingConfig as DmccCuedTaskSwitchingTimingConfig
      });
      builder.SetTaskViewConfig(new DmccCuedTaskSwitchingTaskViewConfig());
      return builder;
    }

    protected virtual DmccCuedTaskSwitchingDataset UseDataset(DmccCuedTaskSwitchingDataSource dataSource) {
      // The assessment and task-only builders keep this lookup by the config's datasetId. The
      // practice and remedial builders pass their own key instead.
      return dataSource.DatasetWithKey(_taskConfig.datasetId);
    }

    protected override GeneralTask UseTask() {
      return new DmccCuedTaskSwitchingTask();
    }

    protected override GeneralTaskView UseTaskView() {
      return new DmccCuedTaskSwitchingTaskView();
    }

    protected override ITaskViewElements UseTaskViewElements() {
      // The stimulus and response elements below are read from this same TaskElements object.
      return _viewElements.TaskElements;
    }

    protected override GeneralTaskTrial UseTrial() {
      return new DmccCuedTaskSwitchingTaskTrial();
    }

    protected override GeneralTrialSequenceController UseTrialSequenceController() {
      return new DmccCuedTaskSwitchingTrialSequenceController();
    }

    protected override GeneralTaskView UseStimulusView() {
      return new DmccCuedTaskSwitchingStimulusView();
    }

    protected override ITaskViewElements UseStimulusViewElements() {
      return _viewElements.TaskElements.StimulusViewElements;
    }

    protected override GeneralTaskResponder UseResponder() {
      return new DmccCuedTaskSwitchingResponder();
    }

    protected override GeneralTaskResponseView UseResponseView() {
      return new DmccCuedTaskSwitchingResponseView();
    }

    protected override ITaskViewElements UseResponseViewElements() {
      return _viewElements.TaskElements.ResponseViewElements;
    }

    protected override ICoreTaskLoggingMeta UseLoggingMeta() {
      return _taskConfig.LoggingMeta;
    }

    protected override ICoreTaskLogger UseTaskLogger() {
      return new DmccCuedTaskSwitchingTaskLogger();
    }

    protected override GeneralTaskTrialLogger UseTrialLogger() {
      return new DmccCuedTaskSwitchingTrialLogger();
    }

    protected override GeneralTaskSummaryLogger UseSummaryLogger() {
      return new DmccCuedTaskSwitchingSummaryLogger();
    }

    protected override GeneralTaskAccumulator UseAccumulator() {
      return new DmccCuedTaskSwitchingAccumulator();
    }

    /// <summary>
    /// With the tutorial on, the tutorial screen of this key is shown before the block.
    /// </summary>
    protected ICoreTaskTrosConfig TutorialConfig(string key) {
      return new MuriTutorialsTrosConfig { tutorialKeys = new string[] { key } };
    }

    protected override ICoreTaskTros UseCoreTaskTros() {
      // A tutorial runs only when enableTutorial is set. Otherwise null is returned, even for
      // subclasses that supply a tutorial key through UseCoreTaskTrosConfig.
      return _taskConfig.enableTutorial ? new MuriTutorialTros() : null;
    }
  }

  /// <summary>
  /// The assessment block over the dataset named by datasetId.
  /// </summary>
  public class DmccCuedTaskSwitchingAssessmentTaskBuilder : DmccCuedTaskSwitchingBaseTaskBuilder {
    protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig() {
      // The "task" key only matters when UseCoreTaskTros returns a runner, that is, when
      // enableTutorial is on.
      return TutorialConfig("task");
    }
  }

  /// <summary>
  /// The assessment alone, without tutorial screens.
  /// </summary>
  public class DmccCuedTaskSwitchingTaskOnlyTaskBuilder : DmccCuedTaskSwitchingBaseTaskBuilder {
    protected override ICoreTaskTros UseCoreTaskTros() {
      // Returns null whatever enableTutorial says, so this block never gets a tutorial runner.
      return null;
    }
  }

  /// <summary>
  /// A practice block over the "practice" dataset, or "practice2" for the second practice.
  /// </summary>
  public class DmccCuedTaskSwitchingPracticeTaskBuilder : DmccCuedTaskSwitchingBaseTaskBuilder {
    private readonly string _datasetKey;
    private readonly bool _tutorial;

    /// <summary>
    /// The provider passes "practice" plus a phase suffix. For example, BuildPhase("2", …) gives
    /// "practice2" together with the config's enableTutorial2 flag.
    /// </summary>
    public DmccCuedTaskSwitchingPracticeTaskBuilder(string datasetKey = "practice", bool tutorial = true) {
      _datasetKey = datasetKey;
      _tutorial = tutorial;
    }

    protected override GeneralTask UseTask() {
      return new DmccCuedTaskSwitchingPracticeTask();
    }

    protected override DmccCuedTaskSwitchingDataset UseDataset(DmccCuedTaskSwitchingDataSource dataSource) {
      return dataSource.DatasetWithKey(_datasetKey);
    }

    protected override ICoreTaskTros UseCoreTaskTros() {
      // A runner needs both this flag and the config's enableTutorial. With _tutorial true but
      // enableTutorial false, the base returns null.
      return _tutorial ? base.UseCoreTaskTros() : null;
    }

    protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig() {
      // The tutorial key is "practice" for every practice phase, whatever the dataset suffix.
      return TutorialConfig("practice");
    }
  }

  /// <summary>
  /// A remedial block over the "remedial" dataset (or "remedial2"), run only after a failed
  /// practice.
  /// </summary>
  public class DmccCuedTaskSwitchingRemedialTaskBuilder : DmccCuedTaskSwitchingBaseTaskBuilder {
    private readonly string _datasetKey;

    /// <summary>
    /// The provider passes "remedial" plus the phase suffix, for example "remedial3".
    /// </summary>
    public DmccCuedTaskSwitchingRemedialTaskBuilder(string datasetKey = "remedial") {
      _datasetKey = datasetKey;
    }

    protected override GeneralTask UseTask() {
      return new DmccCuedTaskSwitchingRemedialTask();
    }

    protected override DmccCuedTaskSwitchingDataset UseDataset(DmccCuedTaskSwitchingDataSource dataSource) {
      return dataSource.DatasetWithKey(_datasetKey);
    }

    /// <summary>
    /// There is no UseCoreTaskTros override, so the remedial tutorial follows enableTutorial alone.
    /// </summary>
    protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig() {
      return TutorialConfig("remedial");
    }
  }
}
