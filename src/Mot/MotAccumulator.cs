/*
 * Counts trial outcomes for one task run. Each added result raises totalTrials and exactly one of
 * correct, incorrect or no-response, and Output hands those running tallies to the summary logger.
 * The output object is created on the first AddResults call.
 */
using TaskPattern;

namespace Mot {
	public class MotAccumulator : GeneralTaskAccumulator {

		private double	totalAbsoluteError; 
		private double	totalAverageDifference;

		private MotAccumulatorOutput _output;

		public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {		
			// The output object is created on first use, so Output() returns null until at least
			// one result has been added.
			if (_output == null) { _output = CreateOutputObject(); }
			DoAddResults(taskTrialResult, trialOutput);
		}

		private void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
			MotTaskTrialResult result = taskTrialResult as MotTaskTrialResult;
			
			_output.totalTrials++;
			// A timed-out trial counts only as no response, even if isCorrect is set; otherwise
			// isCorrect picks correct or incorrect. For example, timedOut true with isCorrect true
			// adds 1 to totalNoResponse only.
			_output.totalCorrect		= result.timedOut? _output.totalCorrect :result.isCorrect ? _output.totalCorrect + 1 : _output.totalCorrect;
			_output.totalIncorrect		= result.timedOut? _output.totalIncorrect : !result.isCorrect ? _output.totalIncorrect + 1 : _output.totalIncorrect;
			_output.totalNoResponse		= result.timedOut? _output.totalNoResponse + 1 : _output.totalNoResponse;
		}

		private MotAccumulatorOutput CreateOutputObject() { return new MotAccumulatorOutput(); }

		public override ITaskAccumulatorOutput Output() { return _output; }

	}

	/// <summary>
	/// When filled only by MotAccumulator, totalTrials equals the sum of the other three counters.
	/// </summary>
	public class MotAccumulatorOutput : ITaskAccumulatorOutput{
		//these are the results categories you want to log in the end (only used for the current task)
		public int totalCorrect;
		public int totalIncorrect;
		public int totalNoResponse;
		public int totalTrials;
	}
}
