using System.Collections.Generic;
using System.Linq;
using JALVOTIA;
using LightJson;
using TaskPattern;
using UnityEngine;

namespace NewDmccCuedTaskSwitching {
  /// <summary>
  /// One trial of the script: the cued task ("trialType"), the cue text, the probe and the
  /// correct button (0 left, 1 right).
  /// </summary>
  public class DmccCuedTaskSwitchingDatasetItem {
    public int trialN;
    public string trialType;
    public string cue;
    public string probe;
    public int correctResponse;
  }

  /// <summary>
  /// Reads a trial script: an array of trials with "trialType", "cue", "probe" and
  /// "correctResponse".
  /// </summary>
  public class DmccCuedTaskSwitchingDatasetConfigLoader : DatasetConfigLoader {
    public List<DmccCuedTaskSwitchingDatasetItem> Items { get; set; }

    protected override void ParseArray(JsonArray json) {
      if (json == null) return;
      Items = new List<DmccCuedTaskSwitchingDatasetItem>();
      foreach (JsonValue item in json) {
        Items.Add(new DmccCuedTaskSwitchingDatasetItem {
          trialN = Items.Count + 1,
          trialType = item["trialType"].AsString,
          cue = item["cue"].AsString,
          probe = item["probe"].AsString,
          correctResponse = item["correctResponse"].AsInteger,
        });
      }
    }
  }

  /// <summary>
  /// The trials of one block, handed out in order by NextTrial, and their evaluator.
  /// </summary>
  public class DmccCuedTaskSwitchingDataset {
    private DmccCuedTaskSwitchingTrialEvaluator _evaluator;
    private int _nextIndex;

    public List<DmccCuedTaskSwitchingDatasetItem> Trials { get; protected set; }
    public DmccCuedTaskSwitchingTrialEvaluator Evaluator => _evaluator;

    /// <summary>
    /// A range "first, last" (trial indices, both included, e.g. "0, 4") picks those trials of
    /// the script; an empty range takes them all. Indices past the script's end are skipped.
    /// </summary>
    public DmccCuedTaskSwitchingDataset CreateTrials(string trialRange, List<DmccCuedTaskSwitchingDatasetItem> items) {
      Trials = new List<DmccCuedTaskSwitchingDatasetItem>();
      _nextIndex = 0;
      if (items == null) return this;
      if (string.IsNullOrWhiteSpace(trialRange)) {
        Trials.AddRange(items);
        return this;
      }
      int[] bounds = trialRange.Split(',').Select(x => int.TryParse(x.Trim(), out int i) ? i : -1).ToArray();
      int last = bounds.Length > 1 ? bounds[1] : bounds[0];
      for (int i = System.Math.Max(0, bounds[0]); i <= last && i < items.Count; i++) {
        Trials.Add(items[i]);
      }
      return this;
    }

    public DmccCuedTaskSwitchingDataset CreateEvaluator() {
      _evaluator = new DmccCuedTaskSwitchingTrialEvaluator();
      return this;
    }

    /// <summary>
    /// The next trial, or null once every trial has been handed out.
    /// </summary>
    public DmccCuedTaskSwitchingDatasetItem NextTrial() {
      if (Trials == null || _nextIndex >= Trials.Count) return null;
      return Trials[_nextIndex++];
    }
  }

  public class DmccCuedTaskSwitchingTrialEvaluator : ITrialEvaluator {
    /// <summary>
    /// A timeout (-1) is never correct.
    /// </summary>
    public bool Evaluate(DmccCuedTaskSwitchingDatasetItem trialConfig, int selectedValue) {
      return selectedValue >= 0 && selectedValue == trialConfig.correctResponse;
    }
  }

  /// <summary>
  /// datasetId names the bundled script and keys the assessment dataset; trialJsonFile, when
  /// set, names a custom script file used instead.
  /// </summary>
  public class DmccCuedTaskSwitchingDataSourceConfig : ITaskDataSourceConfig {
    public string datasetId;
    public string trialJsonFile;
    public DatasetSourceAssetSet datasetSourceAssetSet;
    public string fixedTrials;
    public string fixedPracticeTrials;
    public string fixedPracticeTrials2;
    public string fixedPracticeTrials3;
  }

  /// <summary>
  /// Loads the script once and builds the datasets the builders ask for by key: the assessment
  /// under datasetId, "practice"/"remedial", "practice2"/"remedial2" and "practice3"/"remedial3"
  /// from the three practice ranges.
  /// </summary>
  public class DmccCuedTaskSwitchingDataSource : ITaskDataSource {
    private DmccCuedTaskSwitchingDataSourceConfig _config;
    private Dictionary<string, DmccCuedTaskSwitchingDataset> _datasets;

    public void Configure(ITaskDataSourceConfig config) {
      _config = config as DmccCuedTaskSwitchingDataSourceConfig;
      string jsonText = _config.datasetSourceAssetSet.GetJsonText(_config.datasetId, _config.trialJsonFile);
      var loader = (DmccCuedTaskSwitchingDatasetConfigLoader)new DmccCuedTaskSwitchingDatasetConfigLoader().Load(null, jsonText);

      _datasets = new Dictionary<string, DmccCuedTaskSwitchingDataset>();
      _datasets[_config.datasetId] = Create(_config.fixedTrials, loader);
      string[] ranges = { _config.fixedPracticeTrials, _config.fixedPracticeTrials2, _config.fixedPracticeTrials3 };
      for (int i = 0; i < ranges.Length; i++) {
        string suffix = i == 0 ? "" : (i + 1).ToString();
        _datasets["practice" + suffix] = Create(ranges[i], loader);
        _datasets["remedial" + suffix] = Create(ranges[i], loader);
      }
    }

    private static DmccCuedTaskSwitchingDataset Create(string range, DmccCuedTaskSwitchingDatasetConfigLoader loader) {
      return new DmccCuedTaskSwitchingDataset().CreateTrials(range, loader.Items).CreateEvaluator();
    }

    /// <summary>
    /// An unknown key logs an error and returns null.
    /// </summary>
    public virtual DmccCuedTaskSwitchingDataset DatasetWithKey(string key) {
      if (!_datasets.ContainsKey(key)) {
        Debug.LogError($"[DmccCuedTaskSwitchingDataSource] DatasetWithKey - ERROR: invalid key: {key}\n");
        return null;
      }
      return _datasets[key];
    }
  }

  public class DmccCuedTaskSwitchingItemConfiguratorConfig : ITaskItemConfiguratorConfig {
    public DmccCuedTaskSwitchingDataset dataset;
    public DmccCuedTaskSwitchingTimingConfig timingConfig;
  }

  /// <summary>
  /// Takes the dataset's next trial on each Update and builds the trial config the sequence
  /// controller reads; once the dataset runs out, TrialConfig turns null and the task ends.
  /// </summary>
  public class DmccCuedTaskSwitchingItemConfigurator : ITaskItemConfigurator {
    private DmccCuedTaskSwitchingItemConfiguratorConfig _config;

    public DmccCuedTaskSwitchingDatasetItem TrialConfig { get; private set; }
    public DmccCuedTaskSwitchingTaskTrialConfig TaskTrialConfig { get; private set; }
    public bool HasItemConfig => TrialConfig != null;

    public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config) {
      _config = config as DmccCuedTaskSwitchingItemConfiguratorConfig;
      return this;
    }

    public virtual void Update(GeneralTaskItemConfiguratorParams configParams) {
      TrialConfig = _config.dataset.NextTrial();
      if (TrialConfig == null) return;
      TaskTrialConfig = new DmccCuedTaskSwitchingTaskTrialConfig {
        TimingConfig = _config.timingConfig,
        Item = TrialConfig
      };
    }
  }
}
