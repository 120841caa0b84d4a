/*
 * Runs the MNRead task set built by MNReadTasks. It ends the controller when a task reports done
 * or when all tasks are done.
 */
using EFMat;
using TaskPattern;

namespace MNRead
{
	public class MNReadTaskController : EFMatGeneralTaskController
	{
		protected MNReadTaskControllerConfig _config => Config as MNReadTaskControllerConfig;
		protected MNReadTasks _tasks => Tasks as MNReadTasks;




		protected override bool IsTaskRunner()
		{
			return true;
		}

		protected override void AllTasksDone()
		{
			TaskDone(null);
		}

		/// <summary>
		/// The finished task is not inspected; a single task finishing ends the whole controller.
		/// </summary>
		protected override void TaskDone(ITask task)
		{
			ControllerDone();
		}
		
		
		protected override void BuildTasks()
		{
			Tasks = CreateTasks();

			Tasks.BuildTasks();
			
		}
		
		private MNReadTasks CreateTasks()
		{
			var tasks = new MNReadTasks();
			
			return tasks;
		}
	}
}
