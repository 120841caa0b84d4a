using EFMat;
using TaskPattern;

namespace NewDalbeVia
{
	public class DalbeViaPracticeTask : DalbeViaTask, IPracticeTask, IAbortablePracticeTask
	{
		protected int practiceErrors;

		/// <summary>
		/// Every result with isCorrect false counts as an error, a timeout included.
		/// </summary>
		protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
		{
			var result = base.EvaluateTrial(trial, trialOutput) as DalbeViaTaskTrialResult;
			if (!result.isCorrect) practiceErrors++;
			return result;
		}

		/// <summary>
		/// Practice fails at the threshold, not above it: with PracticeErrorsForRemedial at 1, one
		/// miss fails.
		/// </summary>
		protected virtual bool FailedPractice()
		{
			return practiceErrors >= _taskConfig.PracticeErrorsForRemedial;
		}

		public override ITaskOutput TaskOutput()
		{
			return new EFMatTaskOutput() { failedPractice = FailedPractice() };
		}
	}
}
