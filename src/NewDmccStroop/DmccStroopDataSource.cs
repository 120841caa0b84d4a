using System.Collections.Generic;
using JALVOTIA;
using TaskPattern;
using UnityEngine;

namespace NewDmccStroop
{
    /// <summary>
    /// Source settings. datasetId names the bundled script and is the key of the assessment
    /// dataset; trialJsonFile, when set, names a custom script file used instead.
    /// </summary>
    public class DmccStroopDataSourceConfig : ITaskDataSourceConfig
    {
        public string datasetId;
        public string trialJsonFile;
        public DatasetSourceAssetSet datasetSourceAssetSet;
        public DmccStroopTimingConfig timingConfig;
        public string fixedTrials;
        public string fixedPracticeTrials;
        public bool useTrialCount;
        public int trialCount;
    }

    /// <summary>
    /// Loads the script once and builds the datasets the builders ask for by key: the assessment
    /// under datasetId, and "practice" and "remedial" from the practice trials.
    /// </summary>
    public class DmccStroopDataSource : ITaskDataSource
    {
        private DmccStroopDataSourceConfig _config;
        private Dictionary<string, DmccStroopDataset> _datasets;

        public void Configure(ITaskDataSourceConfig config)
        {
            _config = config as DmccStroopDataSourceConfig;
            CreateDataSets();
        }

        private void CreateDataSets()
        {
            string jsonText = _config.datasetSourceAssetSet.GetJsonText(_config.datasetId, _config.trialJsonFile);
            var loader = (DmccStroopDatasetConfigLoader)new DmccStroopDatasetConfigLoader().Load(null, jsonText);

            int count = _config.useTrialCount ? _config.trialCount : -1;
            _datasets = new Dictionary<string, DmccStroopDataset>();
            _datasets.Add(_config.datasetId,
                new DmccStroopDataset().CreateTrials(_config.fixedTrials, loader, count).CreateEvaluator());
            _datasets.Add("practice",
                new DmccStroopDataset().CreateTrials(_config.fixedPracticeTrials, loader, count).CreateEvaluator());
            _datasets.Add("remedial",
                new DmccStroopDataset().CreateTrials(_config.fixedPracticeTrials, loader, count).CreateEvaluator());

            foreach (DmccStroopDataset dataset in _datasets.Values)
            {
                ApplyTiming(dataset);
            }
        }

        /// <summary>
        /// The script gives each trial its stimulus duration; the inter-trial interval and the
        /// blank come from the stage settings.
        /// </summary>
        private void ApplyTiming(DmccStroopDataset dataset)
        {
            if (_config.timingConfig == null) return;
            foreach (DmccStroopDatasetItem trial in dataset.Trials)
            {
                trial.iti = _config.timingConfig.iti;
                trial.blankDuration = _config.timingConfig.blankDuration;
            }
        }

        /// <summary>
        /// An unknown key logs an error and returns null.
        /// </summary>
        public virtual DmccStroopDataset DatasetWithKey(string key)
        {
            if (!_datasets.ContainsKey(key))
            {
                Debug.LogError($"[DmccStroopDataSource] DatasetWithKey - ERROR: invalid key: {key}\n");
                return null;
            }
            return _datasets[key];
        }
    }
}
