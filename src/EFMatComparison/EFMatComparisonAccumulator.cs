/*
 * Tallies comparison trials into three exclusive buckets (hits, misses and time-outs) and keeps a
 * running sum of hit reaction times, which Output turns into a mean.
 */
using EFMat;
using TaskPattern;

namespace EFMatComparison
{
	public class EFMatComparisonAccumulatorOutput : EFMatAccumulatorOutput
	{
		public int totalTrials;
		public int hits;
		public int misses;
		public int noResponses;
		public double hitAverageReactionTime;
	}

	/// <summary>
	/// Counts right taps (hits), wrong taps (misses) and time-outs, and averages the reaction time
	/// of the hits.
	/// </summary>
	public class EFMatComparisonAccumulator : EFMatAccumulator
	{
		private EFMatComparisonAccumulatorOutput _output { get { return AccumulatorOutput as EFMatComparisonAccumulatorOutput; } }
		private double hitReactionTimeSum;

		protected override EFMatAccumulatorOutput CreateOutputObject()
		{
			return new EFMatComparisonAccumulatorOutput();
		}

		protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
		{
			var result = taskTrialResult as GeneralTaskTrialResult;
			var responseOutput = (trialOutput as GeneralTaskTrialOutput).responseOutput as GeneralTaskResponseOutput;
			var responderOutput = responseOutput.responderOutput as EFMatComparisonResponderOutput;

			_output.totalTrials++;
			// Time-out is checked before correctness, so a timed-out trial counts as no response
			// whatever isCorrect holds. Each call raises totalTrials and exactly one bucket, so
			// totalTrials equals hits + misses + noResponses.
			if (result.timedOut)
			{
				_output.noResponses++;
			}
			else if (result.isCorrect)
			{
				_output.hits++;
				// Reaction time is the responder's response time minus its start time; for
				// example, 12.4 − 11.8 = 0.6.
				hitReactionTimeSum += responderOutput.responseTime - responderOutput.startTimeEpoch;
			}
			else
			{
				_output.misses++;
			}
		}

		public override ITaskAccumulatorOutput Output()
		{
			if (_output == null)
			{
				return null;
			}
			// Recomputed on each call. With zero hits the mean is 0 instead of the NaN from 0/0;
			// for example, a sum of 1.8 over 3 hits gives 0.6.
			_output.hitAverageReactionTime = _output.hits == 0 ? 0 : hitReactionTimeSum / _output.hits;
			return _output;
		}
	}
}
