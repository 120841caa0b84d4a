using System.Collections.Generic;
using CoreTP;
using JALVOTIA.Core;
using NewMuriHub;
using TaskPattern;

namespace NewDmccCuedTaskSwitching {
  /// <summary>
  /// Routes the Cued Task Switching task through its tasks provider and the remedial task runner.
  /// </summary>
  public class DmccCuedTaskSwitchingTaskController : MuriRoutedController {
    protected override ITasksProvider CreateTasksProvider() {
      return new DmccCuedTaskSwitchingTasksProvider();
    }

    protected override ITaskRunner CreateTaskRunner() {
      return new RemedialTaskRunner();
    }
  }

  /// <summary>
  /// Builds the task list from the config flags: task-only, or up to three practice phases
  /// (each with its remedial after it and its tutorial screen before it), then the assessment.
  /// </summary>
  public class DmccCuedTaskSwitchingTasksProvider : CoreTasksProvider {
    private DmccCuedTaskSwitchingTaskConfig _taskConfig => TaskConfig as DmccCuedTaskSwitchingTaskConfig;

    public DmccCuedTaskSwitchingDataSource DataSource { get; set; }

    public override void BuildTasks() {
      _tasks = new List<ITask>();
      // Every builder gets this data source, so it must exist first.
      CreateDataSource();

      if (_taskConfig.taskOnly) {
        BuildTask(new DmccCuedTaskSwitchingTaskOnlyTaskBuilder());
        return;
      }

      BuildPhase("", _taskConfig.enablePractice, _taskConfig.enableRemedial, _taskConfig.enableTutorial);
      BuildPhase("2", _taskConfig.enablePractice2, _taskConfig.enableRemedial2, _taskConfig.enableTutorial2);
      BuildPhase("3", _taskConfig.enablePractice3, _taskConfig.enableRemedial3, _taskConfig.enableTutorial3);
      if (_taskConfig.enableAssessment) {
        BuildTask(new DmccCuedTaskSwitchingAssessmentTaskBuilder());
      }
    }

    private void BuildPhase(string suffix, bool practice, bool remedial, bool tutorial) {
      if (!practice) { return; }
      BuildTask(new DmccCuedTaskSwitchingPracticeTaskBuilder("practice" + suffix, tutorial));
      if (remedial) { BuildTask(new DmccCuedTaskSwitchingRemedialTaskBuilder("remedial" + suffix)); }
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
      builder.TaskConfig = ShallowCloneConfig(_taskConfig);
      builder.ViewElements = ViewElements;
      builder.BuilderConfig = null;
      return builder;
    }

    protected virtual void CreateDataSource() {
      DmccCuedTaskSwitchingDataSource dataSource = new DmccCuedTaskSwitchingDataSource();
      dataSource.Configure(new DmccCuedTaskSwitchingDataSourceConfig {
        datasetSourceAssetSet = (ViewElements as DmccCuedTaskSwitchingTaskControllerViewElements).datasetSourceAssetSet,
        fixedTrials = _taskConfig.fixedTrials,
        fixedPracticeTrials = _taskConfig.fixedPracticeTrials,
        fixedPracticeTrials2 = _taskConfig.fixedPracticeTrials2,
        fixedPracticeTrials3 = _taskConfig.fixedPracticeTrials3,
        datasetId = _taskConfig.datasetId,
        trialJsonFile = _taskConfig.trialJsonFile
      });
      DataSource = dataSource;
    }

    protected virtual CoreTaskConfig ShallowCloneConfig(CoreTaskConfig taskConfig) {
      return CoreTPCloneUtil.CtpShallowClone<CoreTaskConfig>(taskConfig);
    }
  }
}
