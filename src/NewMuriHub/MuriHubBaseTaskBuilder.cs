/*
 * Assembles the MuriHub task by overriding the factory hooks of CoreTaskBuilder. The base builder
 * is reused with its algorithm swapped for an infinite sequence, and each Use method returns a
 * fresh MuriHub task, task view, trial, stimulus view, responder or response view. View elements
 * come from the TaskElements of the controller's view elements, and logging meta comes from the
 * task config. The trial logger, summary logger, accumulator, dataset, item configurator and
 * configurator config hooks return null here, and subclasses can override UseDataset,
 * ItemConfiguratorWithKey and ItemConfiguratorConfig.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;
using JALVOTIA.Core;
using NewMuri;

namespace NewMuriHub {
  public class MuriHubBaseTaskBuilder: CoreTaskBuilder {
    /// <summary>
    /// These 'as' casts yield null when the stored object has another type, so members that
    /// dereference them, such as UseTaskViewElements and ItemConfiguratorConfig, then throw
    /// NullReferenceException rather than InvalidCastException.
    /// </summary>
    protected MuriHubTaskConfig _taskConfig { get { return TaskConfig as MuriHubTaskConfig; } }
    protected CoreTaskControllerViewElements _viewElements { get { return ViewElements as CoreTaskControllerViewElements; } }
    protected MuriHubDataSource _dataSource { get { return DataSource as MuriHubDataSource; } }

    protected override CoreGeneralTaskBuilder BaseBuilder() {
      var builder = base.BaseBuilder();
      // Replaces the algorithm set by the base builder; each call builds a new infinite sequence
      // algorithm.
      builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());
      return builder;
    }

    // Task
    protected override GeneralTask UseTask() {
      return new MuriHubTask();
    }

    // Task View
    protected override GeneralTaskView UseTaskView() {
      return new MuriHubTaskView();
    }
    protected virtual MuriHubTaskViewConfig UseTaskViewConfig(bool includeProgess = false) {
      return new MuriHubTaskViewConfig() { includeProgess = includeProgess };
    }
    protected override ITaskViewElements UseTaskViewElements() {
      return _viewElements.TaskElements;
    }

    //trial
    protected override GeneralTaskTrial? UseTrial() {
      return new MuriHubTaskTrial();
    }

    //stimulus
    protected override GeneralTaskView? UseStimulusView() {
      return new MuriHubStimulusView();
    }
    protected override ITaskViewElements? UseStimulusViewElements() {
      return _viewElements.TaskElements.StimulusViewElements;
    }

    //responder
    protected override GeneralTaskResponder? UseResponder() {
      return new MuriHubResponder();
    }
    protected override GeneralTaskResponseView? UseResponseView() {
      return new MuriHubResponseView();
    }
    /// <summary>
    /// A timing config of another type, or the default null, leaves timingConfig null on the
    /// responder config.
    /// </summary>
    protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null) {
      return new MuriHubResponderConfig() {
        timingConfig = timingConfig as MuriHubTimingConfig
      };
    }
    protected override ITaskViewElements UseResponseViewElements() {
      return _viewElements.TaskElements.ResponseViewElements;
    }

    protected override ICoreTaskLoggingMeta? UseLoggingMeta() {
      return _taskConfig.LoggingMeta;
    }
    protected override ICoreTaskLogger UseTaskLogger() {
      return new MuriHubTaskLogger();
    }

    protected override GeneralTaskTrialLogger UseTrialLogger() {
      return null;
    }
    protected override GeneralTaskSummaryLogger UseSummaryLogger() {
      return null;
    }
    protected override GeneralTaskAccumulator UseAccumulator() {
      return null;
    }

    //dataset
    protected virtual MuriHubDataset UseDataset(MuriHubDataSource dataSource) {
      return null;
    }
    protected override ITaskItemConfigurator UseItemConfigurator() {
      return null;
    }

    protected override ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig() {
      return null;
    }

    // MARK: New
    protected virtual MuriHubItemConfigurator ItemConfiguratorWithKey(string stimTypeKey) {
      return new MuriHubItemConfigurator();
    }

    /// <summary>
    /// Pairs the dataset passed in with the stimulus set of the task config.
    /// </summary>
    protected virtual MuriHubItemConfiguratorConfig ItemConfiguratorConfig(MuriHubDataset dataset) {
      return new MuriHubItemConfiguratorConfig() {
        dataset = dataset,
        stimulusSet = _taskConfig.stimulusSet
      };
    }

  }
}
