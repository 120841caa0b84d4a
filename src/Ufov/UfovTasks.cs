/*
 * Creates the data source and the ordered list of tasks for a session from one task config.
 * BuildTasks must run after TaskConfig and ViewElements are set. It builds the data source first,
 * since every builder reads its dataset from it, then adds one task per enabled variant. All
 * builders share the same data source and view elements but receive their config through
 * ShallowCloneConfig.
 */
using System.Collections.Generic;
using EFMat;
using UnityEngine;

namespace Ufov
{
    public class UfovTasks : IEFMatTasksBuilder
    {
        public UfovTaskConfig TaskConfig { get; set; }
        public UfovTaskControllerViewElements ViewElements { protected get; set; }
        public UfovDataSource DataSource { get; set; }
        
        public List<TaskPattern.ITask> Tasks => _tasks;
        private List<TaskPattern.ITask> _tasks;

        public int Count
        {
	        get
	        {
		        // Zero until BuildTasks has run.
		        if (_tasks != null)
		        {
			        return _tasks.Count;
		        }
		        return 0;
	        }
        }

        public void BuildTasks()
        {
	        _tasks = new List<TaskPattern.ITask>();
	        
	        CreateDataSource();
	        
	        // Tasks run in the order they are added. In None mode the order is practice, then
	        // remedial, then assessment, with practice and remedial included only when enabled.
	        // Practice builds only practice, PracticeAndRemedial builds practice then remedial,
	        // Assessment builds only assessment, and any other value leaves the list empty.
	        switch (TaskConfig.taskOnlyType)
	        {
		        case UfovTaskConfig.TaskOnlyType.None:
			        if (TaskConfig.enablePractice)
			        {
				        BuildPracticeOnly();
			        }
			        if (TaskConfig.enableRemedial)
			        {
				        BuildRemedial();
			        }
			        BuildAssessment();
			        break;
		        case UfovTaskConfig.TaskOnlyType.Practice:
			        BuildPracticeOnly();
			        break;
		        case UfovTaskConfig.TaskOnlyType.PracticeAndRemedial:
			        BuildPracticeAndRemedialOnly();
			        break;
		        case UfovTaskConfig.TaskOnlyType.Assessment:
			        BuildAssessment();
			        break;
	        }
        }

        private void BuildPracticeOnly()
        {
	        Tasks.Add(new UfovPracticeOnlyTaskBuilder()
	        {
		        DataSource = DataSource,
		        TaskConfig = ShallowCloneConfig(TaskConfig),
		        ViewElements = ViewElements,
		        BuilderConfig = null
	        }.BuildTask());
        }

        private void BuildRemedial()
        {
	        Tasks.Add(new UfovRemedialTaskBuilder()
	        {
		        DataSource = DataSource,
		        TaskConfig = ShallowCloneConfig(TaskConfig),
		        ViewElements = ViewElements,
		        BuilderConfig = null
	        }.BuildTask());
        }

        private void BuildPracticeAndRemedialOnly()
        {
	        Tasks.Add(new UfovPracticeOnlyTaskBuilder()
	        {
		        DataSource = DataSource,
		        TaskConfig = ShallowCloneConfig(TaskConfig),
		        ViewElements = ViewElements,
		        BuilderConfig = null
	        }.BuildTask());
	        Tasks.Add(new UfovRemedialTaskBuilder()
	        {
		        DataSource = DataSource,
		        TaskConfig = ShallowCloneConfig(TaskConfig),
		        ViewElements = ViewElements,
		        BuilderConfig = null
	        }.BuildTask());
        }

        private void BuildAssessment()
        {
	        Tasks.Add(new UfovAssessmentTaskBuilder()
	        {
		        DataSource = DataSource,
		        TaskConfig = ShallowCloneConfig(TaskConfig),
		        ViewElements = ViewElements,
		        BuilderConfig = null
	        }.BuildTask());
        }

        protected virtual void CreateDataSource()
        {
	        var ds = new UfovDataSource();
	        // Sets eight spokes and two foci, so the dataset draws a trial's spoke from 0 to 7 and
	        // its focus index from 0 to 1, and the index picks "long" or "short".
	        ds.Configure(new UfovDataSourceConfig
	        {
		        enablePractice = TaskConfig.enablePractice,
		        enableRemedial = TaskConfig.enableRemedial,
		        difficultyAlgorithm = TaskConfig.difficultyAlgorithm,
		        difficultyAlgorithmAdditionalTermination = TaskConfig.difficultyAlgorithmAdditionalTermination,
		        presentationDuration = TaskConfig.presentationDuration,
		        numSpokes = 8,
		        foci = new []{"long", "short"},
		        taskOnlyType = TaskConfig.taskOnlyType,
	        });
	        DataSource = ds;
        }

        /// <summary>
        /// Every builder's config comes from here, so a subclass can change how each task's config
        /// is produced.
        /// </summary>
        protected virtual UfovTaskConfig ShallowCloneConfig(UfovTaskConfig taskConfg)
        {
	        var clone = EFMatCloneUtil.ShallowClone(taskConfg);
	        return clone;
        }
    }
}
