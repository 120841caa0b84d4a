using EFMat;
using TaskPattern;

namespace EFMatComparison
{
	/// <summary>
	/// The practice block: its feedback is flagged as practice, so the response view shows whether
	/// each tap was right, and it reports a failed practice to the controller.
	/// </summary>
	public class EFMatComparisonPracticeTask : EFMatComparisonTask, IPracticeTask
	{
		/// <summary>
		/// Wrong taps and time-outs alike.
		/// </summary>
		protected int practiceErrors = 0;

		protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
		{
			var result = base.EvaluateTrial(trial, trialOutput) as GeneralTaskTrialResult;

			if (!result.isCorrect)
			{
				practiceErrors++;
			}

			return result;
		}

		protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
		{
			var properties = base.CreateTrialFeedbackProperties(trialOutput, trialResult) as EFMatComparisonFeedbackProperties;
			properties.isPractice = true;
			properties.timingConfig = _taskConfig.TimingConfig as EFMatComparisonTimingConfig;

			return properties;
		}

		/// <summary>
		/// With practiceErrorsForRemedial = 1, one miss fails the practice.
		/// </summary>
		protected virtual bool FailedPractice()
		{
			return practiceErrors >= _taskConfig.practiceErrorsForRemedial;
		}

		public override ITaskOutput TaskOutput()
		{
			return new EFMatTaskOutput
			{
				completedOk = true,
				failedPractice = FailedPractice()
			};
		}
	}
}
