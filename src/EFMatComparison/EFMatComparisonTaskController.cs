using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatComparison
{
	/// <summary>
	/// Runs the comparison blocks; a failed practice brings the remedial block. When they end it
	/// either hands over to the router or finishes the controller.
	/// </summary>
	public class EFMatComparisonTaskController : EFMatGeneralTaskController
	{
		protected EFMatComparisonTaskControllerConfig _config { get { return Config as EFMatComparisonTaskControllerConfig; } }

		protected override bool IsTaskRunner()
		{
			return true;
		}

		protected override void AllTasksDone()
		{
			Debug.Log("[EFMatComparisonTaskController] AllTasksDone\n");
			TaskDone(null);
		}

		protected override void TaskDone(ITask task)
		{
			if (RouterHandlesTaskDone())
			{
				RoutedTaskDone(false);
				return;
			}
			ControllerDone();
		}

		/// <summary>
		/// A quit stops waiting for the pair on screen, so the block goes no further and logs
		/// nothing more; the controller then ends at once.
		/// </summary>
		protected override bool DoCancel()
		{
			CurrentTask?.Trial?.Response?.End();
			return false;
		}

		protected override void BuildTasks()
		{
			Tasks = new EFMatComparisonTasks
			{
				TaskConfig = _config.taskConfg,
				ViewElements = _config.viewElements
			};
			Tasks.BuildTasks();
		}
	}
}
