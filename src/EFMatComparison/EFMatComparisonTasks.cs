using System.Collections.Generic;
using EFMat;
using TaskPattern;

namespace EFMatComparison
{
	/// <summary>
	/// Builds the comparison blocks in the order they run: practice, remedial (never without
	/// practice), assessment. Each block gets its own copy of the task config.
	/// </summary>
	public class EFMatComparisonTasks : IEFMatTasksBuilder
	{
		private List<ITask> _tasks;

		public List<ITask> Tasks { get { return _tasks; } }

		/// <summary>
		/// Zero before BuildTasks has run.
		/// </summary>
		public int Count { get { return _tasks != null ? _tasks.Count : 0; } }

		public EFMatComparisonTaskConfig TaskConfig { get; set; }
		public EFMatComparisonTaskControllerViewElements ViewElements { protected get; set; }

		public void BuildTasks()
		{
			_tasks = new List<ITask>();

			if (TaskConfig.enablePractice)
			{
				Build(new EFMatComparisonPracticeTaskBuilder());
				if (TaskConfig.enableRemedial)
				{
					Build(new EFMatComparisonRemedialTaskBuilder());
				}
			}

			Build(new EFMatComparisonAssessmentTaskBuilder());
		}

		private void Build(EFMatComparisonBaseTaskBuilder builder)
		{
			builder.TaskConfig = EFMatCloneUtil.ShallowClone(TaskConfig);
			builder.ViewElements = ViewElements;
			_tasks.Add(builder.BuildTask());
		}
	}
}
