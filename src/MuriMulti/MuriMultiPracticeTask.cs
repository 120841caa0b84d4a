/*
 * Practice, remedial and task-only variants of MuriMultiTask that all defer trial scoring to the
 * base EvaluateTrial. They add only logging and, in the two practice classes, a counter.
 * MuriMultiPractice2Task and MuriMultiPracticeTask carry the same code: each EvaluateTrial raises
 * practiceErrors once, and TaskOutput later reports FailedPractice through a fresh
 * EFMatTaskOutput. The remedial variants log a tag and pass the base result through unchanged.
 */
using TaskPattern;
using JALVOTIA.Core;
using GlmNet;
using CoreTP;
using EFMat;

namespace MuriMulti
{
	public class MuriMultiPractice2Task : MuriMultiTask, IPracticeTask, IAbortablePracticeTask
	{
		/// <summary>
		/// Starts at zero for each instance and is raised on every evaluated trial, whatever that
		/// trial's result.
		/// </summary>
		protected int practiceErrors = 0;

		protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
		{
			// The as-cast yields null if the base returns another result type; the value is
			// returned untouched either way.
			MuriMultiTaskTrialResult theResult = base.EvaluateTrial(trial, trialOutput) as MuriMultiTaskTrialResult;

			UnityEngine.Debug.Log("Practice");
			practiceErrors++;

			return theResult;
		}

		protected int PracticeMissCount() { return practiceErrors; }

		protected virtual bool FailedPractice() { return PracticeMissCount() >= 0; }

		/// <summary>
		/// Builds a new output on each call, so failedPractice reflects the count at the moment
		/// TaskOutput is called.
		/// </summary>
		public override ITaskOutput TaskOutput() {
			var output = new EFMatTaskOutput();
			output.failedPractice = FailedPractice();
			return output;
		}
	}

    public class MuriMultiPracticeTask : MuriMultiTask, IPracticeTask, IAbortablePracticeTask
	{
		protected int practiceErrors = 0;

		protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
		{
			MuriMultiTaskTrialResult theResult = base.EvaluateTrial(trial, trialOutput) as MuriMultiTaskTrialResult;

			UnityEngine.Debug.Log("Practice");
			practiceErrors++;

			return theResult;
		}

		protected int PracticeMissCount() { return practiceErrors; }

		protected virtual bool FailedPractice() { return PracticeMissCount() >= 0; }

		public override ITaskOutput TaskOutput() {
			var output = new EFMatTaskOutput();
			output.failedPractice = FailedPractice();
			return output;
		}
	}

	public class MuriMultiRemedial2Task : MuriMultiTask, IPracticeTask, IAbortablePracticeTask
	{
		protected virtual bool FailedPractice() { return false; }

		protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
		{
			UnityEngine.Debug.Log("Remedial");

			return base.EvaluateTrial(trial, trialOutput);
		}
	}

	public class MuriMultiRemedialTask : MuriMultiTask, IPracticeTask, IAbortablePracticeTask
	{
		protected virtual bool FailedPractice() { return false; }

		protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
		{
			UnityEngine.Debug.Log("Remedial");

			return base.EvaluateTrial(trial, trialOutput);
		}
	}

	public class MuriMultiTaskOnlyTask : MuriMultiTask
	{
		protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
		{
			return base.EvaluateTrial(trial, trialOutput);
		}
	}

}
