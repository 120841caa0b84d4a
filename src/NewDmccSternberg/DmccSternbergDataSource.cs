using System.Collections.Generic;
using JALVOTIA;
using TaskPattern;
using UnityEngine;

namespace NewDmccSternberg
{
  /// <summary>
  /// datasetId names the bundled script; trialJsonFile, when set, names a custom script file used
  /// instead.
  /// </summary>
  public class DmccSternbergDataSourceConfig : ITaskDataSourceConfig
  {
    public string datasetId;
    public string trialJsonFile;
    public DatasetSourceAssetSet datasetSourceAssetSet;
    public DmccSternbergTimingConfig timingConfig;
    public string fixedTrials;
    public string fixedPracticeTrials;
  }

  /// <summary>
  /// Loads the script once and builds the datasets the builders ask for: "default" (the
  /// assessment), "practice" and "remedial" (the practice trials).
  /// </summary>
  public class DmccSternbergDataSource : ITaskDataSource
  {
    private DmccSternbergDataSourceConfig _config;
    private Dictionary<string, DmccSternbergDataset> _datasets;

    public void Configure(ITaskDataSourceConfig config)
    {
      _config = config as DmccSternbergDataSourceConfig;
      string jsonText = _config.datasetSourceAssetSet.GetJsonText(_config.datasetId, _config.trialJsonFile);
      var loader = (DmccSternbergDatasetConfigLoader)new DmccSternbergDatasetConfigLoader().Load(null, jsonText);

      _datasets = new Dictionary<string, DmccSternbergDataset>();
      _datasets["default"] = new DmccSternbergDataset().CreateTrials(_config.fixedTrials, loader.Items).CreateEvaluator();
      _datasets["practice"] = new DmccSternbergDataset().CreateTrials(_config.fixedPracticeTrials, loader.Items).CreateEvaluator();
      _datasets["remedial"] = new DmccSternbergDataset().CreateTrials(_config.fixedPracticeTrials, loader.Items).CreateEvaluator();
    }

    /// <summary>
    /// An unknown key logs an error and returns null.
    /// </summary>
    public virtual DmccSternbergDataset DatasetWithKey(string key)
    {
      if (!_datasets.ContainsKey(key))
      {
        Debug.LogError($"[DmccSternbergDataSource] DatasetWithKey - ERROR: invalid key: {key}\n");
        return null;
      }
      return _datasets[key];
    }
  }
}
