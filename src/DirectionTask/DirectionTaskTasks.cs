/*
 * Builds the ordered task list for a direction run: a fresh list, then the shared data source,
 * then the practice task and the assessment task. The data source must exist first, because the
 * assessment builder reads DataSource to pick its dataset.
 */
using System.Collections.Generic;
using RALNOFEN.Analytics;
using RALNOFEN.Audio;
using RALNOFEN.MainGame.Data;
using RALNOFEN.UI.Dialogs;
using EFMat;
using TaskPattern;
using UnityEngine;

namespace DirectionTask
{
    public class DirectionTaskTasks: GeneralTaskTasks 
    {
        public DirectionTaskConfig _TaskConfig
        {
            get { return TaskConfig as DirectionTaskConfig; }
        }
        public override void BuildTasks()
        {
            // Replacing the list keeps repeated BuildTasks calls from piling up tasks.
            Tasks = new List<TaskPattern.ITask>();
            CreateDataSource();
            CreatePracticeTask();
            CreateAssessmentTask();
        }

        protected override void CreateAssessmentTask()
        {
            // BuildTask writes Dataset onto the config it receives, which here is the object
            // returned by ShallowClone rather than _TaskConfig.
            DirectionTaskConfig taskConfig = EFMatCloneUtil.ShallowClone<DirectionTaskConfig>(_TaskConfig);

            DirectionTaskBaseTaskBuilder taskBuilder = new DirectionTaskBaseTaskBuilder()
            {
                DataSource = DataSource,
                TaskConfig = taskConfig,
                ViewElements = ViewElements,
                BuilderConfig = _TaskConfig.BuilderConfig
            };

            Tasks.Add(taskBuilder.BuildTask());
        }

        protected override void CreateDataSource()
        {
            // The data source is configured from the task-only, practice and remedial flags plus
            // the algorithm and stimulus direction.
            DirectionTaskDataset.DirectionTaskDataSourceConfig config = new DirectionTaskDataset.DirectionTaskDataSourceConfig(
                _TaskConfig.TaskOnly,
                _TaskConfig.EnablePractice,
                _TaskConfig.EnableRemedial,
                new DirectionTaskDatasetConfig(_TaskConfig.Algorithm, _TaskConfig.StimulusDirection));

            DirectionTaskDataset.DirectionTaskDataSource dataSource = new DirectionTaskDataset.DirectionTaskDataSource();

            dataSource.Configure(config);

            DataSource = dataSource;
        }
    }
}
