/*
 * Configure must run before DatasetWithKey, since it initializes the asset and fills the
 * dictionary. All three datasets are built from the same config, so they share its item selector,
 * difficulty algorithm and source asset, while each dataset object keeps its own trial progress
 * and evaluator.
 */
using System.Collections.Generic;
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ItemSelector;
using TaskPattern;
using UnityEngine;

namespace MatchToSample {
    /// <summary>
    /// Initializes the stage's dataset source asset once and hands out one dataset per block
    /// ("practice", "remedial", "default"), each with its own trial order.
    /// </summary>
    public class MatchToSampleDataSource : ITaskDataSource {
        private MatchToSampleDataSourceConfig _config;
        private Dictionary<string, MatchToSampleDataset> _datasets;

        public void Configure(ITaskDataSourceConfig config) {
            _config = config as MatchToSampleDataSourceConfig;
            // Loads the asset's resource and trial JSON once here, so the three datasets read the
            // same trial list.
            _config.DatasetSourceAsset.Initialize();
            CreateDataSets();
        }

        /// <summary>
        /// A second Configure replaces the dictionary, so datasets handed out before it are no
        /// longer the ones returned.
        /// </summary>
        private void CreateDataSets() {
            _datasets = new Dictionary<string, MatchToSampleDataset>();
            AddDataset("practice");
            AddDataset("remedial");
            AddDataset("default");
        }

        private void AddDataset(string key) {
            // CreateEvaluator returns the dataset itself, so the stored dataset already has its
            // evaluator; Add would throw on a repeated key, but the three keys differ.
            _datasets.Add(key, new MatchToSampleDataset(new MatchToSampleDatasetConfig {
                UseDifficultyAlgorithm = _config.UseDifficultyAlgorithm,
                ItemSelector = _config.ItemSelector,
                DifficultyAlgorithm = _config.DifficultyAlgorithm,
                TimingConfig = _config.TimingConfig,
                DatasetSourceAsset = _config.DatasetSourceAsset
            }).CreateEvaluator());
        }

        /// <summary>
        /// An unknown key logs an error and returns null.
        /// </summary>
        public virtual MatchToSampleDataset DatasetWithKey(string key) {
            // For example "tutorial" is not among the three keys, so the call logs and returns
            // null.
            if (!_datasets.ContainsKey(key)) {
                Debug.LogError("[MatchToSampleDataSource] DatasetWithKey - ERROR: invalid key: " + key + "\n");
                return null;
            }
            return _datasets[key];
        }
    }

    public class MatchToSampleDataSourceConfig : ITaskDataSourceConfig {
        public MatchToSampleTimingConfig TimingConfig;
        public bool UseDifficultyAlgorithm { get; set; }
        public IItemSelector ItemSelector { get; set; }
        public IAdaptiveDifficultyAlgorithm DifficultyAlgorithm { get; set; }
        public MatchToSampleDatasetSourceAsset DatasetSourceAsset { get; set; }
    }

    public class MatchToSampleDatasetConfig {
        public MatchToSampleTimingConfig TimingConfig { get; set; }
        public bool UseDifficultyAlgorithm { get; set; }
        public IItemSelector ItemSelector { get; set; }
        public IAdaptiveDifficultyAlgorithm DifficultyAlgorithm { get; set; }
        public MatchToSampleDatasetSourceAsset DatasetSourceAsset { get; set; }
    }
}
