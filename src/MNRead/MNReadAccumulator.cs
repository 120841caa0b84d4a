/*
 * Tallies per-trial outcomes into an MNReadAccumulatorOutput that is created on first use. Each
 * result counts as one trial and lands in exactly one of correct, incorrect or no-response, with a
 * timeout taking precedence over the correctness flag.
 */
using EFMat;
using TaskPattern;

namespace MNRead
{
	public class MNReadAccumulator : EFMatAccumulator
	{
		private MNReadNewTaskConfig _taskConfig;

		private double totalAbsoluteError;
		private double totalAverageDifference;
		
		/// <summary>
		/// Cast view of the base AccumulatorOutput; it stays null until AddResults has run once, so
		/// Output() returns null before any trial.
		/// </summary>
		private MNReadAccumulatorOutput _output =>
			AccumulatorOutput as MNReadAccumulatorOutput;

        
		public override void AddResults(
			ITaskTrialResult taskTrialResult,
			ITaskTrialOutput trialOutput)
		{
			// Created only once, so counts keep adding up across all trials given to this
			// accumulator.
			if (AccumulatorOutput == null)
				AccumulatorOutput = CreateOutputObject();
			
			DoAddResults(taskTrialResult, trialOutput);
		}

		private void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
		{
			// A result of another type leaves trialResult null, and the field reads below then
			// throw NullReferenceException.
			var trialResult = taskTrialResult as MNReadTaskTrialResult;
			
			_output.totalTrials += 1;

			// Example: timedOut true with isCorrect true leaves totalCorrect unchanged and raises
			// totalNoResponse by one, so correct plus incorrect plus no-response equals
			// totalTrials while only this method writes them.
			_output.totalCorrect = trialResult.timedOut ? _output.totalCorrect
				: (trialResult.isCorrect ? _output.totalCorrect + 1 : _output.totalCorrect);

			_output.totalIncorrect = trialResult.timedOut ? _output.totalIncorrect
				: (!trialResult.isCorrect ? _output.totalIncorrect + 1 : _output.totalIncorrect);

			_output.totalNoResponse = trialResult.timedOut ? _output.totalNoResponse + 1 : _output.totalNoResponse;
		}
		
		
		private MNReadAccumulatorOutput CreateOutputObject()
		{
			var output = new MNReadAccumulatorOutput();
			return output;
		}
		
		public override ITaskAccumulatorOutput Output()
		{
			return _output;
		}

		
		public void SetTaskConfig(MNReadNewTaskConfig taskConfig)
		{
			_taskConfig = taskConfig;
		}
		

		
	}
}
