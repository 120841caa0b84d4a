using System.Collections.Generic;
using CoreTP;
using JALVOTIA.Core;
using TaskPattern;

namespace NewDmccAxCpt {
  /// <summary>
  /// Builds the AX-CPT task list from the config flags: task-only, or the first practice (with
  /// remedial after it), the second practice (with its remedial), then the assessment. The
  /// tutorial flags of each practice show its tutorial screen before it.
  /// </summary>
  public class DmccAxCptTasksProvider : CoreTasksProvider {
    private DmccAxCptTaskConfig _taskConfig => TaskConfig as DmccAxCptTaskConfig;

    public DmccAxCptDataSource DataSource { get; set; }

    public override void BuildTasks() {
      _tasks = new List<ITask>();
      // Every builder gets this data source, so it must exist first.
      CreateDataSource();

      if (_taskConfig.taskOnly) {
        BuildTask(new DmccAxCptTaskOnlyTaskBuilder());
        return;
      }

      if (_taskConfig.enablePractice) {
        BuildTask(new DmccAxCptPracticeTaskBuilder("practice", _taskConfig.enableTutorial));
        if (_taskConfig.enableRemedial) { BuildTask(new DmccAxCptRemedialTaskBuilder("remedial")); }
      }
      if (_taskConfig.enablePractice2) {
        BuildTask(new DmccAxCptPracticeTaskBuilder("practice2", _taskConfig.enableTutorial2));
        if (_taskConfig.enableRemedial2) { BuildTask(new DmccAxCptRemedialTaskBuilder("remedial2")); }
      }
      if (_taskConfig.enableAssessment) {
        BuildTask(new DmccAxCptAssessmentTaskBuilder());
      }
    }

    private void BuildTask(CoreTaskBuilder builder) {
      Tasks.Add(ConfigureBuilder(builder).BuildTask());
    }

    /// <summary>
    /// Each builder gets its own shallow clone of the config, since builders write the data
    /// source, dataset and stimulus set onto it.
    /// </summary>
    protected CoreTaskBuilder ConfigureBuilder(CoreTaskBuilder builder) {
      builder.DataSource = DataSource;
      builder.TaskConfig = ShallowCloneConfig(_taskConfig);
      builder.ViewElements = ViewElements;
      builder.BuilderConfig = null;
      return builder;
    }

    protected virtual void CreateDataSource() {
      DmccAxCptDataSource dataSource = new DmccAxCptDataSource();
      dataSource.Configure(new DmccAxCptDataSourceConfig {
        datasetSourceAssetSet = (ViewElements as DmccAxCptTaskControllerViewElements).datasetSourceAssetSet,
        fixedTrials = _taskConfig.fixedTrials,
        fixedPracticeTrials = _taskConfig.fixedPracticeTrials,
        fixedPracticeTrials2 = _taskConfig.fixedPracticeTrials2,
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
