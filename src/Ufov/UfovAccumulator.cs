/*
 * Tallies per-trial outcomes into one output object that a summary logger reads at the end.
 * AddResults creates the output on the first result, and every call then goes through
 * DoAddResults, which adds one to the trial count and to the matching counters. Output returns
 * that same object, so it is null until the first result arrives.
 */
using TaskCore;
using EFMat;
using TaskPattern;

namespace Ufov
{
    public class UfovAccumulator: GeneralTaskAccumulator
    {
	    private double totalAbsoluteError;
	    private double totalAverageDifference;
	    private UfovAccumulatorOutput _output;

	    public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
	    {
		    if (_output == null)
		    {
			    _output = CreateOutputObject();
		    }
		    DoAddResults(taskTrialResult, trialOutput);
	    }

	    private void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
	    {
		    var trialResult = taskTrialResult as UfovTaskTrialResult;
		    // A timed-out trial raises only totalTrials and totalNoResponse. Otherwise one counter
		    // in each correct/incorrect pair rises, so totalCorrect + totalIncorrect +
		    // totalNoResponse always equals totalTrials. Example: focus right, target wrong and
		    // isCorrect false add one each to totalIncorrect, totalFocusCorrect and
		    // totalTargetIncorrect.
		    _output.totalTrials++;
		    _output.totalCorrect = trialResult.timedOut ? _output.totalCorrect : (trialResult.isCorrect ? _output.totalCorrect+1 : _output.totalCorrect);
		    _output.totalIncorrect = trialResult.timedOut ? _output.totalIncorrect : (!trialResult.isCorrect ? _output.totalIncorrect+1 : _output.totalIncorrect);
		    _output.totalNoResponse = trialResult.timedOut ? _output.totalNoResponse+1 : _output.totalNoResponse;
		    _output.totalFocusCorrect = trialResult.timedOut ? _output.totalFocusCorrect : (trialResult.isFocusCorrect ? _output.totalFocusCorrect + 1 : _output.totalFocusCorrect);
		    _output.totalFocusIncorrect = trialResult.timedOut ? _output.totalFocusIncorrect : (!trialResult.isFocusCorrect ? _output.totalFocusIncorrect + 1 : _output.totalFocusIncorrect);
		    _output.totalTargetCorrect = trialResult.timedOut ? _output.totalTargetCorrect : (trialResult.isTargetCorrect ? _output.totalTargetCorrect + 1 : _output.totalTargetCorrect);
		    _output.totalTargetIncorrect = trialResult.timedOut ? _output.totalTargetIncorrect : (!trialResult.isTargetCorrect ? _output.totalTargetIncorrect + 1 : _output.totalTargetIncorrect);
	    }

		private UfovAccumulatorOutput CreateOutputObject()
		{
			var result = new UfovAccumulatorOutput();
			return result;
		}

		public override ITaskAccumulatorOutput Output()
        {
            return _output;
        }
    }

    /// <summary>
    /// Plain counters filled by UfovAccumulator, all starting at zero.
    /// </summary>
    public class UfovAccumulatorOutput : ITaskAccumulatorOutput
	{
		public int totalCorrect;
		public int totalIncorrect;
		public int totalNoResponse;
		public int totalTrials;
		public int totalFocusCorrect;
		public int totalFocusIncorrect;
		public int totalTargetCorrect;
		public int totalTargetIncorrect;
	}
}
