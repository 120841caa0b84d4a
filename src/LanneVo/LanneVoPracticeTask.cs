using EFMat;
using TaskPattern;

namespace NewLanneVo
{
	public class LanneVoPracticeTask : LanneVoTask, IPracticeTask, IAbortablePracticeTask
	{
		protected int practiceErrors;

		/// <summary>
		/// Every result with isCorrect false counts as an error, a timeout included.
		/// </summary>
		protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
		{
			var result = base.EvaluateTrial(trial, trialOutput) as LanneVoTaskTrialResult;
			if (!result.isCorrect) practiceErrors++;
			return result;
		}

		/// <summary>
		/// Practice fails at the threshold, not above it.
		/// </summary>
		protected virtual bool FailedPractice()
		{
			return practiceErrors >= (Config as LanneVoTaskConfig).practiceErrosForRemedial;
		}

		public override ITaskOutput TaskOutput()
		{
			return new EFMatTaskOutput() { failedPractice = FailedPractice() };
		}
	}
}
