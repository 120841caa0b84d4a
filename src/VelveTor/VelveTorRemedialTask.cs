using UnityEngine;
using Newtonsoft.Json;
using Algorithm.AlgorithmTimeConstraints;
using Algorithm.ItemSelector;
using TaskPattern;
using SimpleSerialization;
using CoreRuntime;

namespace VelveTor
{
	/// <summary>
	/// Remedial phase task; trials are scored by the shared VelveTor evaluation, with only a log
	/// line added.
	/// </summary>
	public class VelveTorRemedialTask : VelveTorTask, IRemedialTask
	{
		protected virtual bool FailedPractice()
		{
			return false;
		}

		protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            Debug.Log("Remedial");
            return base.EvaluateTrial(trial, trialOutput);
        }
	}

}
