using EFMat;
using TaskPattern;

namespace NewLanneVo
{
	public class LanneVoAccumulator : EFMatAccumulator
	{
		private LanneVoTaskConfig _taskConfig;
		private LanneVoAccumulatorOutput _output => AccumulatorOutput as LanneVoAccumulatorOutput;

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
			var result = taskTrialResult as LanneVoTaskTrialResult;
			_output.totalTrials++;
			if (result.timedOut) _output.totalNoResponse++;
			else if (result.isCorrect) _output.totalCorrect++;
			else _output.totalIncorrect++;
		}

		protected override EFMatAccumulatorOutput CreateOutputObject()
		{
			return new LanneVoAccumulatorOutput();
		}

		public void SetTaskConfig(LanneVoTaskConfig taskConfig)
		{
			_taskConfig = taskConfig;
		}

		public override ITaskAccumulatorOutput Output()
		{
			return _output;
		}
	}
}
