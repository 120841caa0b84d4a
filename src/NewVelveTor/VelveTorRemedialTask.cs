/*
 * Remedial variant that logs a marker to the Unity console and otherwise evaluates trials as
 * VelveTorTask does.
 */
using TaskPattern;
using UnityEngine;

namespace NewVelveTor
{
	public class VelveTorRemedialTask : VelveTorTask, IRemedialTask
	{
		protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
		{
			Debug.Log("Remedial");
			return base.EvaluateTrial(trial, trialOutput);
		}
	}
}
