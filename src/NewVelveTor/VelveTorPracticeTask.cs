/*
 * Practice variant of the task that counts misses and reports through TaskOutput whether they
 * reached the configured remedial threshold.
 */
using EFMat;
using TaskPattern;

namespace NewVelveTor
{
public class VelveTorPracticeTask : VelveTorTask, IPracticeTask, IAbortablePracticeTask
	{
		protected int practiceErrors;
		protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
		{
			VelveTorTaskTrialResult practiceTrialResult = base.EvaluateTrial(trial, trialOutput) as VelveTorTaskTrialResult;
			// Any result whose isCorrect is false counts as an error, whatever the reason.
			if (!practiceTrialResult.isCorrect) practiceErrors++;
			return practiceTrialResult;
		}

		protected int PracticeMissCount()
		{
			return practiceErrors;
		}

		protected virtual bool FailedPractice()
		{
			// With PracticeErrorsForRemedial at 3, three or more misses mark the practice as
			// failed.
			return PracticeMissCount() >= _taskConfig.PracticeErrorsForRemedial;
		}

		public override ITaskOutput TaskOutput()
		{
			return new EFMatTaskOutput()
			{
				failedPractice = FailedPractice()
			};
		}
	}
}
