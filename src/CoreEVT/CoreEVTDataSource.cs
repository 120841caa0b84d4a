/*
 * Builds the task's datasets from one configuration. Configure casts the config and initializes
 * the shared source asset. It then creates three datasets under the keys "practice", "remedial"
 * and "default". All three are built from the same settings, so they share one item selector,
 * difficulty algorithm and source asset. Configure must run before DatasetWithKey, because the
 * dictionary does not exist until then.
 */
using System.Collections.Generic;
using LightJson;
using UnityEngine;
using TaskPattern;
using TaskCore;
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ItemSelector;

namespace CoreEVT
{
    public class CoreEVTDataSource : ITaskDataSource
    {
        private CoreEVTDataSourceConfig config;
        private Dictionary<string, CoreEVTDataset> datasets;
        public void Configure(ITaskDataSourceConfig config)
        {
            // Direct cast: a config of any other type throws InvalidCastException.
            this.config = (CoreEVTDataSourceConfig)config;
            // Loads resources, choices and trials once, before any dataset can ask for them.
            this.config.DatasetSourceAsset.Initialize();
            CreateDataSets();
        }

        private void CreateDataSets()
        {
            datasets = new Dictionary<string, CoreEVTDataset>();
            AddPractice();
            AddRemedial();
            AddAssessment();
        }

        private void AddPractice()
        {
            AddDataset("practice");
        }

        private void AddRemedial()
        {
            AddDataset("remedial");
        }

        private void AddAssessment()
        {
            AddDataset("default");
        }

        private void AddDataset(string key)
        {
            var datasetConfig = new CoreEVTDatasetConfig
            {
                UseDifficultyAlgorithm = config.UseDifficultyAlgorithm,
                ItemSelector = config.ItemSelector,
                DifficultyAlgorithm = config.DifficultyAlgorithm,
                DataSetSourceAsset = config.DatasetSourceAsset,
                TimingConfig = config.TimingConfig
            };
            // Each dataset constructor calls Initialize on the item selector, so the shared
            // selector is initialized once per key, three times in all.
            var dataset = new CoreEVTDataset(datasetConfig);
            // Dictionary.Add throws on a repeated key, so each key may be added only once per
            // Configure.
            datasets.Add(key, dataset);
        }

        public virtual CoreEVTDataset DatasetWithKey(string key)
        {
            // An unknown key is logged and answered with null rather than an exception, so callers
            // must check the result.
            if (!datasets.ContainsKey(key))
            {
                Debug.LogError("[CoreEVTDataSource] DatasetWithKey - ERROR: invalid key: " + key + "\n");
                return null;
            }
            return datasets[key];
        }
    }
}
