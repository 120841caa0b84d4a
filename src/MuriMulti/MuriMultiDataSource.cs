/*
 * Loads the trial JSON once and builds the keyed trial blocks that the task builders fetch through
 * DatasetWithKey. It then overwrites each trial's inter-trial duration from the timing config.
 * Configure must run before DatasetWithKey, since it fills the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using TaskPattern;
using LightJson;
using MURI.InSpaceAndTime;
using JALVOTIA;

namespace NewMuriMulti
{
    public class MuriMultiDataSourceConfig : ITaskDataSourceConfig
    {
        public string datasetId;
        public DatasetSourceAssetSet datasetSourceAssetSet;
        public MuriMultiTimingConfig timingConfig;
        public string fixedTrials;
        public string fixedPracticeTrials;
        public string fixedPractice2Trials;
        public string trialJsonFile;
    }

    public class MuriMultiDataSource : ITaskDataSource
    {
        private MuriMultiDataSourceConfig _config;
        private Dictionary<string, MuriMultiDataset> _datasets;

        public void Configure(ITaskDataSourceConfig config)
        {
            _config = config as MuriMultiDataSourceConfig;
            CreateDataSets();
        }
        private void CreateDataSets()
        {
            // The JSON is found in the asset set by dataset id and file name. Every block below
            // selects items from this one loader, so blocks built from the same index string hold
            // the same item objects.
            DatasetConfigLoader parent = new MuriMultiDatasetConfigLoader().Load(null, _config.datasetSourceAssetSet.GetJsonText(_config.datasetId, _config.trialJsonFile));

            _datasets = new Dictionary<string, MuriMultiDataset>();
            // The configured id must differ from practice, remedial, practice2, remedial2 and
            // tutorial, because Dictionary.Add throws on a duplicate key.
            _datasets.Add(_config.datasetId, new MuriMultiDataset().
                CreateTrials(_config.fixedTrials, (MuriMultiDatasetConfigLoader)parent).
                CreateEvaluator());
            // The blocks the builders ask for by key: practice and remedial from the practice
            // trials, their second set from the second practice trials, and an empty tutorial.
            _datasets.Add("practice", new MuriMultiDataset().CreateTrials(_config.fixedPracticeTrials, (MuriMultiDatasetConfigLoader)parent).CreateEvaluator());
            _datasets.Add("remedial", new MuriMultiDataset().CreateTrials(_config.fixedPracticeTrials, (MuriMultiDatasetConfigLoader)parent).CreateEvaluator());
            _datasets.Add("practice2", new MuriMultiDataset().CreateTrials(_config.fixedPractice2Trials, (MuriMultiDatasetConfigLoader)parent).CreateEvaluator());
            _datasets.Add("remedial2", new MuriMultiDataset().CreateTrials(_config.fixedPractice2Trials, (MuriMultiDatasetConfigLoader)parent).CreateEvaluator());
            _datasets.Add("tutorial", new MuriMultiDataset().CreateZeroTrials());
        
            // Runs only after every block exists. Items shared between blocks are simply set to
            // the same value again, and the empty tutorial block has nothing to change.
            foreach (var dataset in _datasets.Values) ApplyTiming(dataset);
        }
        private void ApplyTiming(MuriMultiDataset dataset)
        {
            foreach (var trial in dataset.Trials)
            {
                trial.itiDuration = _config.timingConfig.itiDuration;
            }
        }
        public virtual MuriMultiDataset DatasetWithKey(string key)
        {
            // An unknown key logs an error and returns null instead of throwing, so callers must
            // handle null.
            if (!_datasets.ContainsKey(key))
            {
                Debug.LogError($"[MuriMultiDataSource] DatasetWithKey - ERROR: invalid key: {key}\n");
                return null;
            }
            return _datasets[key];
        }
    }
}
