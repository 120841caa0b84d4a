using UnityEngine;

using TaskPattern;
using Newtonsoft.Json;
using SimpleSerialization;
using CoreRuntime;

namespace VelveTor
{
	/// <summary>
	/// Task-only phase; each trial is scored exactly as in VelveTorTask after a phase log line.
	/// </summary>
	public class VelveTorTaskOnlyTask : VelveTorTask, IPracticeTask
	{
		protected int practiceErrors = 0;

		protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            Debug.Log("Task Only");
            return base.EvaluateTrial(trial, trialOutput);
        }
	}
}
