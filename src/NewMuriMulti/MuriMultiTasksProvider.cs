/*
 * Builds the ordered list of task blocks for one run from the task config flags. The data source
 * is created first because ConfigureBuilder hands that single instance to every builder, together
 * with the view elements and a cloned config. With taskOnly set, only the task-only block is
 * built; otherwise each enabled block is added in a fixed order and the assessment always comes
 * last.
 */
using System.Collections.Generic;
using CoreTP;
using JALVOTIA;
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;

namespace NewMuriMulti
{
    public class MuriMultiTasksProvider: CoreTasksProvider
    {
        private MuriMultiTaskConfig _taskConfig => TaskConfig as MuriMultiTaskConfig;

        public MuriMultiDataSource DataSource { get; set; }

        public override void BuildTasks()
        {
            // Resets the list so a repeated BuildTasks call starts empty.
            _tasks = new List<ITask>();
            CreateDataSource();
            // With taskOnly false, enableTutorial and enablePractice2 true and the other flags
            // false, the list is tutorial, practice2, assessment.
            if(_taskConfig.taskOnly)
            {
                BuildTaskOnly();
                return;
            }
            if(_taskConfig.enableTutorial)
            {
                BuildTutorial();
            }
            if(_taskConfig.enablePractice)
            {
                BuildPractice();
            }
            if(_taskConfig.enableTutorial2)
            {
                BuildTutorial2();
            }
            if(_taskConfig.enablePractice2)
            {
                BuildPractice2();
            }
            BuildAssessment();
        }

        private void BuildTaskOnly()
        {
            BuildTask(new MuriMultiTaskOnlyTaskBuilder());
        }

        private void BuildTutorial()
        {
            BuildTask(new MuriMultiTutorialTaskBuilder());
        }

        private void BuildTutorial2()
        {
            BuildTask(new MuriMultiTutorial2TaskBuilder());
        }

        private void BuildPractice()
        {
            BuildTask(new MuriMultiPracticeTaskBuilder());
        }

        private void BuildPractice2()
        {
            BuildTask(new MuriMultiPractice2TaskBuilder());
        }

        private void BuildRemedial()
        {
            BuildTask(new MuriMultiRemedialTaskBuilder());
        }

        private void BuildRemedial2()
        {
            BuildTask(new MuriMultiRemedial2TaskBuilder());
        }

        private void BuildAssessment()
        {
            BuildTask(new MuriMultiAssessmentTaskBuilder());
        }

        private void BuildTask(CoreTaskBuilder builder)
        {
            Tasks.Add(ConfigureBuilder(builder).BuildTask());
        }

        protected CoreTaskBuilder ConfigureBuilder(CoreTaskBuilder builder)
        {
            // All builders share this one data source, so they read blocks from the same parsed
            // JSON.
            builder.DataSource = DataSource;
            builder.TaskConfig = ShallowCloneConfig(_taskConfig);
            builder.ViewElements = ViewElements;
            // BuilderConfig is cleared, so each builder works only from the config, data source
            // and view elements set here.
            builder.BuilderConfig = null;
            return builder;
        }

        protected virtual void CreateDataSource()
        {
            var dataSource = (new MuriMultiDataSource());
            // ViewElements must be MuriMultiTaskControllerViewElements and TimingConfig a
            // MuriMultiTimingConfig, since the explicit casts throw otherwise. Note that
            // fixedPracticeTrials2 feeds the data source's fixedPractice2Trials.
            dataSource.Configure(new MuriMultiDataSourceConfig
            {
                datasetId = _taskConfig.datasetId,
                datasetSourceAssetSet = ((MuriMultiTaskControllerViewElements)ViewElements).datasetSourceAssetSet,
                timingConfig = (MuriMultiTimingConfig)_taskConfig.TimingConfig,
                fixedTrials = _taskConfig.fixedTrials,
                fixedPracticeTrials = _taskConfig.fixedPracticeTrials,
                fixedPractice2Trials = _taskConfig.fixedPracticeTrials2,
                trialJsonFile = _taskConfig.trialJsonFile
            });
            DataSource = dataSource;
        }

        protected virtual CoreTaskConfig ShallowCloneConfig(CoreTaskConfig taskConfg)
        {
            return taskConfg.CtpShallowClone();
        }
    }
}
