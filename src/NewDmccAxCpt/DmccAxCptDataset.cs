using System.Collections.Generic;
using System.Linq;

namespace NewDmccAxCpt {
  /// <summary>
  /// The trials of one block, handed out in order by NextTrial, and their evaluator.
  /// </summary>
  public class DmccAxCptDataset {
    private DmccAxCptTrialEvaluator _evaluator;
    private int _nextIndex;

    public List<DmccAxCptDatasetItem> Trials { get; protected set; }
    public DmccAxCptTrialEvaluator Evaluator => _evaluator;

    /// <summary>
    /// A range "first, last" (trial indices, both included, e.g. "3, 12") picks those trials of
    /// the script; an empty range takes them all. Indices past the script's end are skipped.
    /// </summary>
    public DmccAxCptDataset CreateTrials(string trialRange, List<DmccAxCptDatasetItem> items) {
      Trials = new List<DmccAxCptDatasetItem>();
      _nextIndex = 0;
      if (items == null) return this;

      if (string.IsNullOrWhiteSpace(trialRange)) {
        Trials.AddRange(items);
        return this;
      }
      int[] bounds = trialRange.Split(',').Select(x => int.TryParse(x.Trim(), out int i) ? i : -1).ToArray();
      int first = bounds[0];
      int last = bounds.Length > 1 ? bounds[1] : first;
      for (int i = System.Math.Max(0, first); i <= last && i < items.Count; i++) {
        Trials.Add(items[i]);
      }
      return this;
    }

    public DmccAxCptDataset CreateEvaluator() {
      _evaluator = new DmccAxCptTrialEvaluator();
      return this;
    }

    /// <summary>
    /// The next trial, or null once every trial has been handed out.
    /// </summary>
    public DmccAxCptDatasetItem NextTrial() {
      if (Trials == null || _nextIndex >= Trials.Count) return null;
      return Trials[_nextIndex++];
    }
  }

  public class DmccAxCptTrialEvaluator : TaskPattern.ITrialEvaluator {
    /// <summary>
    /// Correct when the button chosen after the cue is the trial's cue response; a timeout
    /// (-1) is never correct.
    /// </summary>
    public bool EvaluateCue(DmccAxCptDatasetItem trialConfig, int selectedValue) {
      return selectedValue >= 0 && selectedValue == trialConfig.cueCorrectResponse;
    }

    public bool EvaluateProbe(DmccAxCptDatasetItem trialConfig, int selectedValue) {
      return selectedValue >= 0 && selectedValue == trialConfig.probeCorrectResponse;
    }
  }
}
