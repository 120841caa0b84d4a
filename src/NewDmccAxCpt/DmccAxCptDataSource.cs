using System.Collections.Generic;
using JALVOTIA;
using TaskPattern;
using UnityEngine;

namespace NewDmccAxCpt {
  /// <summary>
  /// datasetId names the bundled script and keys the assessment dataset; trialJsonFile, when
  /// set, names a custom script file used instead.
  /// </summary>
  public class DmccAxCptDataSourceConfig : ITaskDataSourceConfig {
    public string datasetId;
    public string trialJsonFile;
    public DatasetSourceAssetSet datasetSourceAssetSet;
    public string fixedTrials;
    public string fixedPracticeTrials;
    public string fixedPracticeTrials2;
  }

  /// <summary>
  /// Loads the script once and builds the datasets the builders ask for by key: the assessment
  /// under datasetId, "practice" and "remedial" from the practice range, "practice2" and
  /// "remedial2" from the second practice range.
  /// </summary>
  public class DmccAxCptDataSource : ITaskDataSource {
    private DmccAxCptDataSourceConfig _config;
    private Dictionary<string, DmccAxCptDataset> _datasets;

    public void Configure(ITaskDataSourceConfig config) {
      _config = config as DmccAxCptDataSourceConfig;
      CreateDataSets();
    }

    private void CreateDataSets() {
      string jsonText = _config.datasetSourceAssetSet.GetJsonText(_config.datasetId, _config.trialJsonFile);
      var loader = (DmccAxCptDatasetConfigLoader)new DmccAxCptDatasetConfigLoader().Load(null, jsonText);

      _datasets = new Dictionary<string, DmccAxCptDataset>();
      _datasets[_config.datasetId] = new DmccAxCptDataset().CreateTrials(_config.fixedTrials, loader.Items).CreateEvaluator();
      _datasets["practice"] = new DmccAxCptDataset().CreateTrials(_config.fixedPracticeTrials, loader.Items).CreateEvaluator();
      _datasets["remedial"] = new DmccAxCptDataset().CreateTrials(_config.fixedPracticeTrials, loader.Items).CreateEvaluator();
      _datasets["practice2"] = new DmccAxCptDataset().CreateTrials(_config.fixedPracticeTrials2, loader.Items).CreateEvaluator();
      _datasets["remedial2"] = new DmccAxCptDataset().CreateTrials(_config.fixedPracticeTrials2, loader.Items).CreateEvaluator();
    }

    /// <summary>
    /// An unknown key logs an error and returns null.
    /// </summary>
    public virtual DmccAxCptDataset DatasetWithKey(string key) {
      if (!_datasets.ContainsKey(key)) {
        Debug.LogError($"[DmccAxCptDataSource] DatasetWithKey - ERROR: invalid key: {key}\n");
        return null;
      }
      return _datasets[key];
    }
  }
}
