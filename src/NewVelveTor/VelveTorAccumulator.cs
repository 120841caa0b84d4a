/*
 * Tallies trial outcomes into a VelveTorAccumulatorOutput. AddResults creates the output object on
 * first use and then passes each result to DoAddResults, which updates the counters. Output
 * returns that same object for the summary logger to read.
 */
using EFMat;
using TaskPattern;
using Debug = UnityEngine.Debug;

namespace NewVelveTor
{
	public class VelveTorAccumulator : EFMatAccumulator
	{
		private VelveTorTaskConfig _taskConfig;

		private VelveTorAccumulatorOutput _output => AccumulatorOutput as VelveTorAccumulatorOutput;

		/// <summary>
		/// Lazy creation means the first result allocates the output and later calls reuse it, so
		/// counts build up across the whole task.
		/// </summary>
		public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
		{
			if (AccumulatorOutput == null)
				AccumulatorOutput = CreateOutputObject();
			DoAddResults(taskTrialResult, trialOutput);
		}

		protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
		{
			VelveTorTaskTrialResult result = taskTrialResult as VelveTorTaskTrialResult;
			_output.totalTrials += 1;
			// A timed-out trial never touches the correct or incorrect counts, so correct plus
			// incorrect plus no-response equals totalTrials under these updates. For results that
			// are correct, timed out and incorrect, the totals are 3 trials with 1, 1 and 1.
			_output.totalCorrect = result.timedOut ? _output.totalCorrect : (result.isCorrect ? _output.totalCorrect + 1 : _output.totalCorrect);
			_output.totalIncorrect = result.timedOut ? _output.totalIncorrect : (!result.isCorrect ? _output.totalIncorrect + 1 : _output.totalIncorrect);
			_output.totalNoResponse = result.timedOut ? _output.totalNoResponse + 1 : _output.totalNoResponse;
		}

		protected override EFMatAccumulatorOutput CreateOutputObject()
		{
			return new VelveTorAccumulatorOutput();
		}
		public override ITaskAccumulatorOutput Output()
		{
			return _output;
		}

		public void SetTaskConfig(VelveTorTaskConfig taskConfig)
		{
			_taskConfig = taskConfig;
		}
	}
}
