/*
 * Builds the task list: it creates a data source first, then takes the tutorial or the assessment
 * path by UseTutorial. The assessment path builds one task through NewMNReadTaskBuilder from that
 * data source, a shallow clone of the task config, the view elements and the builder config.
 */
using System.Collections.Generic;
using RALNOFEN.Data;
using RALNOFEN.Scripting;
using EFMat;
using MNRead;
using Newtonsoft.Json;
using NewMNRead;
using Stimuli;
using TaskPattern;

namespace NewMNRead
{
    public class NewMNReadTaskTasks : GeneralTaskTasks
    {
        /// <summary>
        /// Throws InvalidCastException if TaskConfig is not a NewMNReadTaskConfig.
        /// </summary>
        public NewMNReadTaskConfig NewMNReadTaskConfig => (NewMNReadTaskConfig)TaskConfig;

        public override void BuildTasks() {
            // A new list each call, so rebuilding discards earlier tasks.
            Tasks = new List<ITask>();
            // Must run before the assessment task is built, since that builder reads DataSource.
            CreateDataSource();
            if (NewMNReadTaskConfig.UseTutorial) {
                CreateTutorialTask();
            } else {
                CreateAssessmentTask();
            }
        }

        protected override void CreateAssessmentTask() {
            Tasks.Add(new NewMNReadTaskBuilder {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(NewMNReadTaskConfig),
                ViewElements = ViewElements, 
                BuilderConfig = NewMNReadTaskConfig.BuilderConfig
            }.BuildTask());
        }

        protected override void CreateTutorialTask() {
        }
        
        protected override void CreateDataSource() {
            NewMNReadTaskDataSource newMNReadTaskDataSource = new NewMNReadTaskDataSource();
            newMNReadTaskDataSource.Configure(new NewMNReadTaskDataSourceConfig {
                TaskConfig = ShallowCloneConfig(NewMNReadTaskConfig), 
                DatasetId = NewMNReadTaskConfig.DatasetId,
                RawDownloadedTaskData = NewMNReadTaskConfig.RawDownloadedTaskData
            });
            // Stored for the task builders to pick up.
            DataSource = newMNReadTaskDataSource;
        }

        /// <summary>
        /// Virtual, so a subclass can change how the config is copied for both the data source and
        /// the task.
        /// </summary>
        protected virtual NewMNReadTaskConfig ShallowCloneConfig(NewMNReadTaskConfig taskConfig) {
            return EFMatCloneUtil.ShallowClone(taskConfig);
        }
    }
}
