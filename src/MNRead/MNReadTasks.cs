/*
 * Builds the MNRead task list in a fixed order. It creates and configures a data source, then adds
 * the tutorial task and then the assessment task, each from its own builder. Both builders receive
 * the same data source and view elements, and each gets its own ShallowCloneConfig result of
 * TaskConfig.
 */
using System.Collections.Generic;
using System.Linq;
using EFMat;
using TaskPattern;

namespace MNRead
{
	public class MNReadTasks : IEFMatTasksBuilder
	{

		public MNReadNewTaskConfig TaskConfig { get; set; }

		public MNReadNewTaskControllerViewElements ViewElements { protected get; set; }
		
		public MNReadTask AssessmentTask { get; private set; }
		
		private List<ITask> _tasks;
		public List<ITask> Tasks => _tasks;
		/// <summary>
		/// Reads 0 until BuildTasks has created the list.
		/// </summary>
		public int Count { get { return _tasks != null ? _tasks.Count : 0; } }

		public MNReadDataSource DataSource { get; set; }

		public void BuildTasks()
		{
			// Each call starts a new list, so building again replaces the earlier tasks.
			_tasks = new List<ITask>();


			CreateDataSource();
			
			BuildTutorial();
			BuildAssessment();
		}
		
		private void BuildAssessment()
		{
			var assessmentTaskBuilder = new MNReadAssessmentTaskBuilder
			{
				DataSource = DataSource,
				TaskConfig = ShallowCloneConfig(TaskConfig),
				ViewElements = ViewElements,
				BuilderConfig = null
			
			};
			
			
			Tasks.Add(assessmentTaskBuilder.BuildTask());
			// Must follow the Add, because LastTask reads the final element of the list.
			AssessmentTask = LastTask();
		}

		private void BuildTutorial()
		{
			var tutorialTaskBuilder = new MNReadTutorialTaskBuilder
			{
				DataSource = DataSource,
				TaskConfig = ShallowCloneConfig(TaskConfig),
				ViewElements = ViewElements,
				BuilderConfig = null
			};
			
			
			Tasks.Add(tutorialTaskBuilder.BuildTask());
		}
		
		
		
		private MNReadTask LastTask()
		{
			return Tasks.Last() as MNReadTask;
		}
		


		protected virtual void CreateDataSource()
		{
			var dataSource = new MNReadDataSource();
			dataSource.Configure(new MNReadDataSourceConfig
			{
				datasetConfig = new MNReadDatasetConfig()
			});
			DataSource = dataSource;
		}
		
		protected virtual MNReadNewTaskConfig ShallowCloneConfig(MNReadNewTaskConfig taskConfg)
		{
			return EFMatCloneUtil.ShallowClone(taskConfg);
		}
	}
}
