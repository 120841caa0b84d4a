using EFMat;
using TaskPattern;

namespace NewDalbeVia
{
	public class DalbeViaAccumulator : EFMatAccumulator
	{
		private DalbeViaAccumulatorOutput _output => AccumulatorOutput as DalbeViaAccumulatorOutput;

		/// <summary>
		/// The output is created on the first result, so a task without trials has none.
		/// </summary>
		public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
		{
			if (AccumulatorOutput == null) AccumulatorOutput = CreateOutputObject();
			DoAddResults(taskTrialResult, trialOutput);
		}

		/// <summary>
		/// A timed-out trial counts only as no-response, so correct, incorrect and no-response add
		/// up to totalTrials.
		/// </summary>
		protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
		{
			var result = taskTrialResult as DalbeViaTaskTrialResult;
			_output.totalTrials++;
			if (result.timedOut) _output.totalNoResponse++;
			else if (result.isCorrect) _output.totalCorrect++;
			else _output.totalIncorrect++;
		}

		protected override EFMatAccumulatorOutput CreateOutputObject()
		{
			return new DalbeViaAccumulatorOutput();
		}

		public override ITaskAccumulatorOutput Output()
		{
			return _output;
		}
	}
}
