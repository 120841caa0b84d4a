/*
 * Builds the AX-CPT task blocks. BaseBuilder copies the data source's dataset and the scene's
 * stimulus set onto the shared task config. It then gives that same dataset, the stimulus set and
 * the timing config to a new item configurator, so the configurator hands out trials from the
 * dataset stored on the config. Subclasses change only the dataset key, the task class (practice
 * and remedial count errors) and which tutorial screen, if any, comes first.
 */
using CoreSequence;
using CoreTP;
using JALVOTIA.Core;
using TaskPattern;

namespace NewDmccAxCpt {
  /// <summary>
  /// Shared wiring of the AX-CPT builders: views, sequence controller, responder, loggers, and the
  /// item configurator over the dataset that each subclass picks in UseDataset. Trials run as an
  /// infinite sequence that ends when the dataset runs out.
  /// </summary>
  public class DmccAxCptBaseTaskBuilder : CoreTaskBuilder {
    /// <summary>
    /// These three use as casts, so a config, view elements or data source of another type gives
    /// null here instead of throwing; the error shows up later, where BaseBuilder first uses the
    /// value.
    /// </summary>
    protected DmccAxCptTaskConfig _taskConfig => TaskConfig as DmccAxCptTaskConfig;
    protected DmccAxCptTaskControllerViewElements _viewElements => ViewElements as DmccAxCptTaskControllerViewElements;
    protected DmccAxCptDataSource _dataSource => DataSource as DmccAxCptDataSource;

    protected override CoreGeneralTaskBuilder BaseBuilder() {
      CoreGeneralTaskBuilder builder = base.BaseBuilder();
      builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());

      // Order matters: _taskConfig.dataset must be set before the configurator config below reads
      // it. If UseDataset gets an unknown key, DatasetWithKey logs an error and returns null, and
      // that null is stored here.
      _taskConfig.dataSource = _dataSource;
      _taskConfig.dataset = UseDataset(_dataSource);
      _taskConfig.stimulusSet = _viewElements.stimulusSet;
      builder.SetTaskConfig(_taskConfig);

      builder.SetItemConfigurator(new DmccAxCptItemConfigurator());
      // The timing config is cast with as, so a timing config of another type reaches the
      // configurator as null.
      builder.SetItemConfiguratorConfig(new DmccAxCptItemConfiguratorConfig {
        dataset = _taskConfig.dataset,
        stimulusSet = _taskConfig.stimulusSet,
        timingConfig = _taskConfig.TimingConfig as DmccAxCptTimingConfig
      });
      builder.SetTaskViewConfig(new DmccAxCptTaskViewConfig());
      return builder;
    }

    /// <summary>
    /// The base builder uses datasetId, which is also the key the data source stores the assessment
    /// dataset under.
    /// </summary>
    protected virtual DmccAxCptDataset UseDataset(DmccAxCptDataSource dataSource) {
      return dataSource.DatasetWithKey(_taskConfig.datasetId);
    }

    protected override GeneralTask UseTask() {
      return new DmccAxCptTask();
    }

    protected override GeneralTaskView UseTaskView() {
      return new DmccAxCptTaskView();
    }

    protected override ITaskViewElements UseTaskViewElements() {
      return _viewElements.TaskElements;
    }

    protected override GeneralTaskTrial UseTrial() {
      return new DmccAxCptTaskTrial();
    }

    protected override GeneralTrialSequenceController UseTrialSequenceController() {
      return new DmccAxCptTrialSequenceController();
    }

    protected override GeneralTaskView UseStimulusView() {
      return new DmccAxCptStimulusView();
    }

    protected override ITaskViewElements UseStimulusViewElements() {
      return _viewElements.TaskElements.StimulusViewElements;
    }

    protected override GeneralTaskResponder UseResponder() {
      return new DmccAxCptResponder();
    }

    protected override GeneralTaskResponseView UseResponseView() {
      return new DmccAxCptResponseView();
    }

    protected override ITaskViewElements UseResponseViewElements() {
      return _viewElements.TaskElements.ResponseViewElements;
    }

    protected override ICoreTaskLoggingMeta UseLoggingMeta() {
      return _taskConfig.LoggingMeta;
    }

    protected override ICoreTaskLogger UseTaskLogger() {
      return new DmccAxCptTaskLogger();
    }

    protected override GeneralTaskTrialLogger UseTrialLogger() {
      return new DmccAxCptTrialLogger();
    }

    protected override GeneralTaskSummaryLogger UseSummaryLogger() {
      return new DmccAxCptSummaryLogger();
    }

    protected override GeneralTaskAccumulator UseAccumulator() {
      return new DmccAxCptAccumulator();
    }

    /// <summary>
    /// With the tutorial on, the tutorial screen of this key is shown before the block.
    /// </summary>
    protected ICoreTaskTrosConfig TutorialConfig(string key) {
      // Wraps the single key in a one-element array, so exactly one tutorial screen is listed.
      return new MuriTutorialsTrosConfig { tutorialKeys = new string[] { key } };
    }

    protected override ICoreTaskTros UseCoreTaskTros() {
      // Returning null means no tutorial step at all, and then the Tros config from
      // UseCoreTaskTrosConfig has nothing to apply to.
      return _taskConfig.enableTutorial ? new MuriTutorialTros() : null;
    }
  }

  /// <summary>
  /// The assessment block over the dataset named by datasetId.
  /// </summary>
  public class DmccAxCptAssessmentTaskBuilder : DmccAxCptBaseTaskBuilder {
    protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig() {
      return TutorialConfig("task");
    }
  }

  /// <summary>
  /// The assessment alone, without tutorial screens.
  /// </summary>
  public class DmccAxCptTaskOnlyTaskBuilder : DmccAxCptBaseTaskBuilder {
    /// <summary>
    /// Returns null unconditionally, so no tutorial screen shows even when enableTutorial is on.
    /// </summary>
    protected override ICoreTaskTros UseCoreTaskTros() {
      return null;
    }
  }

  /// <summary>
  /// A practice block over the "practice" dataset, or "practice2" for the second practice.
  /// </summary>
  public class DmccAxCptPracticeTaskBuilder : DmccAxCptBaseTaskBuilder {
    private readonly string _datasetKey;
    private readonly bool _tutorial;

    /// <summary>
    /// The defaults give the first practice with its tutorial; passing "practice2" selects the
    /// second practice range the data source builds.
    /// </summary>
    public DmccAxCptPracticeTaskBuilder(string datasetKey = "practice", bool tutorial = true) {
      _datasetKey = datasetKey;
      _tutorial = tutorial;
    }

    /// <summary>
    /// The practice task counts wrong answers, and that count sets failedPractice in its output.
    /// </summary>
    protected override GeneralTask UseTask() {
      return new DmccAxCptPracticeTask();
    }

    protected override DmccAxCptDataset UseDataset(DmccAxCptDataSource dataSource) {
      return dataSource.DatasetWithKey(_datasetKey);
    }

    protected override ICoreTaskTros UseCoreTaskTros() {
      // Both flags must hold: _tutorial set to false removes the screen, while _tutorial set to
      // true still needs enableTutorial.
      return _tutorial ? base.UseCoreTaskTros() : null;
    }

    protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig() {
      return TutorialConfig("practice");
    }
  }

  /// <summary>
  /// A remedial block over the "remedial" dataset (or "remedial2"), run only after a failed
  /// practice.
  /// </summary>
  public class DmccAxCptRemedialTaskBuilder : DmccAxCptBaseTaskBuilder {
    private readonly string _datasetKey;

    public DmccAxCptRemedialTaskBuilder(string datasetKey = "remedial") {
      _datasetKey = datasetKey;
    }

    /// <summary>
    /// The remedial task reports failedPractice as false, whatever its answers.
    /// </summary>
    protected override GeneralTask UseTask() {
      return new DmccAxCptRemedialTask();
    }

    protected override DmccAxCptDataset UseDataset(DmccAxCptDataSource dataSource) {
      return dataSource.DatasetWithKey(_datasetKey);
    }

    /// <summary>
    /// UseCoreTaskTros is not overridden here, so this "remedial" screen depends only on
    /// enableTutorial.
    /// </summary>
    protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig() {
      return TutorialConfig("remedial");
    }
  }
}
