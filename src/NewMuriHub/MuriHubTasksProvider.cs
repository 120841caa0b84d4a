/*
 * Builds the task list for the MuriHub provider. BuildTasks clears the list, creates one
 * MuriHubDataSource from the controller's view elements and task config, and then builds a single
 * assessment task. Each builder is wired with the shared data source, the result of
 * ShallowCloneConfig on the task config and the view elements, and its builder config is cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using TaskPattern;
using JALVOTIA.Core;
using CoreTP;
using Cysharp.Threading.Tasks;
using RALNOFEN.Audio;

using RALNOFEN.Audio.Providers;
using RALNOFEN.IO;
using RALNOFEN.Logging;
using RALNOFEN.Media;
using RALNOFEN.UI.Panels;
using RALNOFEN.Utility;


namespace NewMuriHub {
  public class MuriHubTasksProvider: CoreTasksProvider {
    public MuriHubDataSource DataSource { get; set; }
    private MuriHubTaskConfig _taskConfig { get { return TaskConfig as MuriHubTaskConfig; } }

    public override void BuildTasks() {
      _tasks = new List<ITask>();

      // CreateDataSource must run first, because ConfigureBuilder copies DataSource onto each
      // builder.
      CreateDataSource();
      BuildAssessment();
    }

    private void BuildAssessment() {
      BuildTask(new MuriHubAssessmentTaskBuilder());
    }

    private void BuildTask(CoreTaskBuilder builder) {
      Tasks.Add(ConfigureBuilder(builder).BuildTask());
    }

    protected CoreTaskBuilder ConfigureBuilder(CoreTaskBuilder builder) {
      builder.DataSource = DataSource;
      builder.TaskConfig = ShallowCloneConfig(_taskConfig);
      builder.ViewElements = ViewElements;
      builder.BuilderConfig = null;
      return builder;
    }

    protected virtual void CreateDataSource() {
      var dataSource = new MuriHubDataSource();
      // These are direct casts, so view elements or a timing config of another type throw
      // InvalidCastException here.
      dataSource.Configure(new MuriHubDataSourceConfig(){
        datasetSourceAssetSet = ((MuriHubTaskControllerViewElements)ViewElements).datasetSourceAssetSet,
        timingConfig = (MuriHubTimingConfig)_taskConfig.TimingConfig,
        fixedTrials = _taskConfig.fixedTrials,
      });
      DataSource = dataSource;
    }

    protected virtual CoreTaskConfig ShallowCloneConfig(CoreTaskConfig taskConfg) {
      return taskConfg.CtpShallowClone<CoreTaskConfig>();
    }
  }

}
