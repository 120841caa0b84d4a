/*
 * Builds the voice task list. BuildTasks makes a new list and creates the data source first,
 * because the task builders read it, then adds the practice and assessment tasks. Each builder and
 * the data source receive their own shallow clone of the task config.
 */
using System.Collections.Generic;
using TaskPattern;
using UnityEngine;

namespace VoiceTask
{
    // Inherit the general task builder
    public class VoiceTaskTasks : GeneralTaskTasks
    {

        public VoiceTaskConfig _TaskConfig
        {
            get => (TaskConfig as VoiceTaskConfig);
        }
        
        public override void BuildTasks()
        {
            Tasks = new List<ITask>();
            CreateDataSource();
            CreatePracticeTask();
            CreateAssessmentTask();
        }
        
        // Create taskBase
        protected override void CreateAssessmentTask()
        {
            // The clone keeps BuildTask's Dataset assignment off the shared config, while
            // DataSource is shared, so every task draws from the same dataset objects.
            Tasks.Add(new VoiceTaskBaseTaskBuilder()
            {
                //Data source
                DataSource = DataSource,
                // Config
                TaskConfig = EFMat.EFMatCloneUtil.ShallowClone(_TaskConfig),
                // View elements
                ViewElements = ViewElements,
                // Builder
                BuilderConfig = _TaskConfig.BuilderConfig
            }
            .BuildTask());
        }

        // Build for dataset
        protected override void CreateDataSource()
        {
            VoiceTaskDataSource dataSource = new VoiceTaskDataSource();
            dataSource.Configure(new VoiceTaskDataSourceConfig()
            {
                TaskConfig = ShallowCloneConfig(_TaskConfig),
                TrialBlockJsonOverride = _TaskConfig.TrialBlockJsonOverride
            });
            DataSource = dataSource;
        }

        /// <summary>
        /// Subclasses may override this to change the config copy given to the data source.
        /// </summary>
        protected virtual VoiceTaskConfig ShallowCloneConfig(VoiceTaskConfig taskConfig)
        {
            return EFMat.EFMatCloneUtil.ShallowClone(taskConfig);
        }
    }
}
