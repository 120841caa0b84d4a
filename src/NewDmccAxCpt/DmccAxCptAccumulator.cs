/*
 * Totals one block's trial results: AddResults creates the output object on its first call, then
 * DoAddResults bumps the counters for each trial, and Output returns the same object.
 */
using TaskPattern;

namespace NewDmccAxCpt {
  /// <summary>
  /// Totals of one block: trials, correct cue and probe answers, and timeouts of each.
  /// </summary>
  public class DmccAxCptAccumulatorOutput : EFMat.EFMatAccumulatorOutput {
    public int totalTrials;
    public int cueCorrect;
    public int probeCorrect;
    public int cueNoResponse;
    public int probeNoResponse;
  }

  public class DmccAxCptAccumulator : EFMat.EFMatAccumulator {
    private DmccAxCptTaskConfig _taskConfig;
    private DmccAxCptAccumulatorOutput _output => AccumulatorOutput as DmccAxCptAccumulatorOutput;

    public void SetTaskConfig(DmccAxCptTaskConfig taskConfig) {
      _taskConfig = taskConfig;
    }

    public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
      // Lazy creation lets DoAddResults write to _output without a null check.
      if (AccumulatorOutput == null) { AccumulatorOutput = CreateOutputObject(); }
      DoAddResults(taskTrialResult, trialOutput);
    }

    protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
      var trial = taskTrialResult as DmccAxCptTaskTrialResult;
      // Each flag counts independently: a trial whose cue timed out and whose probe was correct
      // adds 1 to totalTrials, probeCorrect and cueNoResponse.
      _output.totalTrials++;
      if (trial.isFirstResponseCorrect) { _output.cueCorrect++; }
      if (trial.isSeceondResponseCorrect) { _output.probeCorrect++; }
      if (trial.firstResponseTimedOut) { _output.cueNoResponse++; }
      if (trial.secondResponseTimedOut) { _output.probeNoResponse++; }
    }

    /// <summary>
    /// Returning the subclass lets the cast in _output succeed.
    /// </summary>
    protected override EFMat.EFMatAccumulatorOutput CreateOutputObject() {
      return new DmccAxCptAccumulatorOutput();
    }

    public override ITaskAccumulatorOutput Output() {
      return _output;
    }
  }
}
