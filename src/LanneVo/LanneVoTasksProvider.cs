/*
 * Creates one LanneVo data source from the provider's task config, then builds the phase tasks in
 * run order and appends each one to Tasks. With taskOnly set, only the task-only phase is built.
 * Otherwise the optional tutorial, practice and remedial phases come before an assessment that
 * this branch always adds. Each builder gets the shared data source and view elements plus the
 * result of ShallowCloneConfig.
 */
using System.Collections.Generic;
using CoreRuntime;
using UnityEngine;
using TaskPattern;
using JALVOTIA.Core;
using CoreTP;

namespace NewLanneVo
{
    public class LanneVoTasksProvider : CoreTasksProvider
    {
        LanneVoTaskConfig _taskConfig => TaskConfig as LanneVoTaskConfig;

        public LanneVoDataSource DataSource { get; set; }

        public override void BuildTasks()
        {
            // Starts a new list on each call.
            _tasks = new List<ITask>();

            // Has to run before any builder is configured, because ConfigureBuilder hands
            // DataSource to every builder.
            CreateDataSource();
        
            // Construct the various tasks from the provider config.
            if (_taskConfig.taskOnly)
            {
                BuildTaskOnly();
            }
            else
            {
                if (_taskConfig.enableTutorial)
                {
                    BuildTutorial();
                }
                if (_taskConfig.enablePractice)
                {
                    BuildPractice();
                    // Remedial is nested under practice, so enableRemedial has no effect when
                    // practice is disabled.
                    if (_taskConfig.enableRemedial)
                    {
                        BuildRemedial();
                    }
                }
                // Built whatever the tutorial, practice and remedial flags are.
                BuildAssessment();
            }
        }
        private void BuildTaskOnly()
        {
            BuildTask(new LanneVoTaskOnlyTaskBuilder());
        }

        private void BuildTutorial()
        {
            BuildTask(new LanneVoTutorialTaskBuilder());
        }

        private void BuildPractice()
        {
            BuildTask(new LanneVoPracticeTaskBuilder());
        }

        private void BuildRemedial()
        {
            BuildTask(new LanneVoRemedialTaskBuilder());
        }

        private void BuildAssessment()
        {
            BuildTask(new LanneVoAssessmentTaskBuilder());
        }

        private void BuildTask(CoreTaskBuilder builder)
        {
            Tasks.Add(ConfigureBuilder(builder).BuildTask());
        }

        protected CoreTaskBuilder ConfigureBuilder(CoreTaskBuilder builder)
        {
            builder.DataSource = DataSource;
            // Builders assign fields such as dataset and stimulusSet on this config, so each one
            // gets the result of ShallowCloneConfig rather than the provider's own config object.
            builder.TaskConfig = ShallowCloneConfig(_taskConfig);
            builder.ViewElements = ViewElements;       
            builder.BuilderConfig = null;
            
            return builder;
        }
        
        /// <summary>
        /// Copies the selection, timing and trial-source settings. TimingConfig must be a
        /// LanneVoTimingConfig and ViewElements a LanneVoTaskControllerViewElements, or the casts
        /// throw.
        /// </summary>
        protected virtual void CreateDataSource()
        {
            LanneVoDataSource dataSource = new LanneVoDataSource();
            LanneVoDataSourceConfig config = new LanneVoDataSourceConfig()
            {
                SelectorAlgorithm = _taskConfig.SelectorAlgorithm,
                TimeConstraint = _taskConfig.TimeConstraint,
                UseTrialCount = _taskConfig.UseTrialCount,
                TrialCount = _taskConfig.TrialCount,

                datasetSourceAssetSet = ((LanneVoTaskControllerViewElements)ViewElements).datasetSourceAssetSet,
                timingConfig = (LanneVoTimingConfig)_taskConfig.TimingConfig,

                fixedTrials = _taskConfig.fixedTrials,
                fixedPracticeTrials = _taskConfig.fixedPracticeTrials,

                datasetId = _taskConfig.datasetId,
                trialJsonFile = _taskConfig.trialJsonFile,
            };

            // Configured before it is published, so builders never see an unconfigured source.
            dataSource.Configure(config);
            
            DataSource = dataSource;
        }

        protected virtual CoreTaskConfig ShallowCloneConfig(CoreTaskConfig taskConfg)
        {
            return CoreTPCloneUtil.CtpShallowClone(taskConfg);
        }
    }
}
