/*
 * Builds the list of starter tasks from flags in the task config. BuildTasks first creates one
 * data source shared by every builder. It then picks the new tutorial, the task-only task, or a
 * practice, remedial and assessment sequence. Each builder receives that data source, the view
 * elements and a separate clone of the task config before BuildTask runs.
 */
using System.Collections.Generic;
using CoreTP;
using JALVOTIA.Core;
using TaskPattern;

namespace NewMuriStarter {
public class MuriStarterTasksProvider : CoreTasksProvider {
    private MuriStarterTaskConfig _taskConfig {
        get => TaskConfig as MuriStarterTaskConfig;
    }

    public MuriStarterDataSource DataSource { get; set; }

    // Hook to build all tasks and add them to tasks
    override public void BuildTasks() {
        _tasks = new List<ITask>();
        // The data source must exist before any builder is configured, because ConfigureBuilder
        // hands it to each one.
        CreateDataSource();

        // The branches exclude each other. enableNewTutorial wins over taskOnly, and only when
        // both are false are practice, remedial and assessment considered.
        if (_taskConfig.enableNewTutorial) {
            // new task tutorial flow, tutorial is part of task
            BuildNewTutorial();
        }
        else if (_taskConfig.taskOnly) {
            BuildTaskOnly();
        } else {
            if (_taskConfig.enablePractice) {
                BuildPractice();
                // Remedial is built only together with practice and always after it. With all
                // three enabled, the order is practice, remedial, assessment.
                if (_taskConfig.enableRemedial) {
                    BuildRemedial();
                }
            }
            if (_taskConfig.enableAssessment) {
                BuildAssessment();
            }
        }
    }

    private void BuildTaskOnly() {
        BuildTask(new MuriStarterTaskOnlyTaskBuilder());
    }

    private void BuildPractice() {
        BuildTask(new MuriStarterPracticeTaskBuilder());
    }

    private void BuildRemedial() {
        BuildTask(new MuriStarterRemedialTaskBuilder());
    }

    private void BuildAssessment() {
        BuildTask(new MuriStarterAssessmentTaskBuilder());
    }

    private void BuildNewTutorial() {
        BuildTask(new MuriStarterNewTutorialTaskBuilder());
    }

    private void BuildTask(CoreTaskBuilder builder) {
        Tasks.Add(
            ConfigureBuilder(builder)
                .BuildTask());
    }

    protected CoreTaskBuilder ConfigureBuilder(CoreTaskBuilder builder) {
        builder.DataSource = DataSource;
        // Each builder gets its own clone. The assessment-based builders write their dataset and
        // data source into that clone.
        builder.TaskConfig = ShallowCloneConfig(_taskConfig);
        builder.ViewElements = ViewElements;
        builder.BuilderConfig = null;

        return builder;
    }

    protected virtual void CreateDataSource() {
        MuriStarterDataSource dataSource =
            new MuriStarterDataSource();

        dataSource.Configure(
            new MuriStarterDataSourceConfig() {
                datasetConfig = new MuriStarterDatasetConfig() {
                    TaskConfig = (MuriStarterTaskConfig)ShallowCloneConfig(_taskConfig)
                },
                timingConfig = (MuriStarterTimingConfig)_taskConfig.TimingConfig
            });

        DataSource = dataSource;
    }

    protected virtual CoreTaskConfig ShallowCloneConfig(CoreTaskConfig taskConfg) {
        return taskConfg.CtpShallowClone<CoreTaskConfig>();
    }
}
}
