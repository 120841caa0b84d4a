/*
 * Task-only variant that logs a marker to the Unity console and leaves trial evaluation to
 * VelveTorTask.
 */
using TaskPattern;
using UnityEngine;

namespace NewVelveTor
{
	public class VelveTorTaskOnlyTask : VelveTorTask, IPracticeTask
	{
		protected int practiceErrors;

		protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
		{
			Debug.Log("Task Only");
			return base.EvaluateTrial(trial, trialOutput);
		}
	}
}
