using System.Collections.Generic;
using System.Linq;
using LightJson;
using TaskPattern;

namespace NewDmccSternberg
{
  /// <summary>
  /// One trial of the script: the two word lists, the probe word and the correct answer (0 the
  /// "in the lists" button, 1 the "not in the lists" button).
  /// </summary>
  public class DmccSternbergDatasetItem
  {
    public int trialN;
    public string trialType;
    public List<string> list1;
    public List<string> list2;
    public string probe;
    public int correctResponse;
  }

  /// <summary>
  /// Reads a trial script: an array of trials with "trialType", "list1", "list2", "probe" and
  /// "correctResponse".
  /// </summary>
  public class DmccSternbergDatasetConfigLoader : JALVOTIA.DatasetConfigLoader
  {
    public List<DmccSternbergDatasetItem> Items { get; set; }

    protected override void ParseArray(JsonArray json)
    {
      if (json == null) return;
      Items = new List<DmccSternbergDatasetItem>();
      foreach (JsonValue item in json)
      {
        Items.Add(new DmccSternbergDatasetItem {
          trialN = Items.Count + 1,
          trialType = item["trialType"].AsString,
          list1 = item["list1"].AsJsonArray.Select(x => x.AsString).ToList(),
          list2 = item["list2"].AsJsonArray.Select(x => x.AsString).ToList(),
          probe = item["probe"].AsString,
          correctResponse = item["correctResponse"].AsInteger,
        });
      }
    }
  }

  /// <summary>
  /// The trials of one block and their evaluator.
  /// </summary>
  public class DmccSternbergDataset
  {
    private DmccSternbergTrialEvaluator _evaluator;

    public List<DmccSternbergDatasetItem> Trials { get; protected set; }
    public DmccSternbergTrialEvaluator Evaluator => _evaluator;

    /// <summary>
    /// A non-empty fixedTrials picks trials by index (e.g. "2,0,2"; indices out of range are
    /// skipped); otherwise all of the script's trials are used in order.
    /// </summary>
    public DmccSternbergDataset CreateTrials(string fixedTrials, List<DmccSternbergDatasetItem> items)
    {
      Trials = new List<DmccSternbergDatasetItem>();
      if (items == null) return this;
      if (string.IsNullOrWhiteSpace(fixedTrials))
      {
        Trials.AddRange(items);
        return this;
      }
      foreach (string s in fixedTrials.Split(','))
      {
        if (int.TryParse(s.Trim(), out int index) && index >= 0 && index < items.Count)
        {
          Trials.Add(items[index]);
        }
      }
      return this;
    }

    public DmccSternbergDataset CreateEvaluator()
    {
      _evaluator = new DmccSternbergTrialEvaluator();
      return this;
    }
  }

  public class DmccSternbergTrialEvaluator : ITrialEvaluator
  {
    /// <summary>
    /// A timeout (-1) is never correct.
    /// </summary>
    public bool Evaluate(DmccSternbergDatasetItem trialConfig, int selectedValue)
    {
      return selectedValue >= 0 && selectedValue == trialConfig.correctResponse;
    }
  }
}
