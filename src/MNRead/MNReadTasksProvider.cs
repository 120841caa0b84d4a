/*
 * Builds the MNRead task list. BuildTasks wraps the config's stimulus set in a new
 * MNReadDataSource, then adds a tutorial task and an assessment task in that order, each only when
 * its flag is set. With both flags off the list stays empty. Each builder receives the shared data
 * source and view elements, the config passed through ShallowCloneConfig, and no builder config.
 */
using System.Collections.Generic;
using JALVOTIA.Core;
using UnityEngine;
using CoreTP;
using TaskPattern;
using RALNOFEN.Utility;

namespace MNRead
{
    public class MNReadTasksProvider : CoreTasksProvider
    {
        private MNReadNewTaskConfig _taskConfig { get { return TaskConfig as MNReadNewTaskConfig; } }

        public MNReadDataSource DataSource { get; set; }

        public override void BuildTasks()
        {
            _tasks = new List<ITask>();
            CreateDataSource();

            if (_taskConfig.enableTutorial)
            {
                BuildTutorial();
            }

            if (_taskConfig.enableAssessment)
            {
                BuildAssessment();
            }
        }

        private void BuildTutorial()
        {
            BuildTask(new MNReadTutorialTaskBuilder());
        }

        private void BuildAssessment()
        {
            BuildTask(new MNReadNewAssesmentTaskBuilder());
        }

        private void BuildTask(CoreTaskBuilder builder)
        {
            // The builder is configured before BuildTask is called, since building reads the data
            // source, config and view elements set there.
            this.Tasks.Add(ConfigureBuilder(builder).BuildTask());
        }

        protected CoreTaskBuilder ConfigureBuilder(CoreTaskBuilder builder)
        {
            builder.DataSource = DataSource;
            builder.TaskConfig = ShallowCloneConfig(_taskConfig);
            builder.ViewElements = ViewElements;
            builder.BuilderConfig = null;
            return builder;
        }

        protected virtual void CreateDataSource()
        {
            var dataSource = new MNReadDataSource();
            dataSource.StimulusSets = new List<MNReadStimulusSet>();
            dataSource.StimulusSets.Add(_taskConfig.stimulusSet);
            // Configured with a default MNReadDataSourceConfig after its stimulus set list is
            // filled.
            dataSource.Configure(new MNReadDataSourceConfig());

            DataSource = dataSource;
        }

        /// <summary>
        /// Virtual so subclasses can change how the config handed to each builder is produced.
        /// </summary>
        protected virtual CoreTaskConfig ShallowCloneConfig(CoreTaskConfig taskConfig)
        {
            return taskConfig.CtpShallowClone();
        }
    }
}
