/*
 * Builds and serves named trial datasets for the starter tasks. Configure stores the config and
 * immediately creates four datasets under fixed keys, so it must run before DatasetWithKey. Three
 * keys get generated trials, an evaluator and the configured timings. The tutorial key gets an
 * empty trial list and no evaluator.
 */
using System.Collections.Generic;
using TaskPattern;
using UnityEngine;

namespace NewMuriStarter
{
    public class MuriStarterDataSource : ITaskDataSource {
        private MuriStarterDataSourceConfig _config;
        private Dictionary<string, MuriStarterDataset> _datasets;

        public void Configure(ITaskDataSourceConfig config) {
            _config = config as MuriStarterDataSourceConfig;
            CreateDataSets();

        }

        private void CreateDataSets()
        {
            _datasets = new Dictionary<string, MuriStarterDataset>();

            // Every dataset gets the same datasetConfig, so all three generated sets read one
            // TaskConfig object. Each of them re-initializes that config's algorithm and item
            // selector in turn.
            _datasets.Add(
                "default",
                    new MuriStarterDataset(_config.datasetConfig).
                        CreateTrials().CreateEvaluator());
            ;

            _datasets.Add(
                "practice",
                new MuriStarterDataset(_config.datasetConfig).
                    CreateTrials().CreateEvaluator());

            _datasets.Add(
                "remedial",
                new MuriStarterDataset(_config.datasetConfig).
                    CreateTrials().CreateEvaluator());

            _datasets.Add(
                "tutorial",
                new MuriStarterDataset(_config.datasetConfig).
                    CreateZeroTrials());

            // Timing is applied after creation and overwrites each item's default durations. The
            // tutorial set has no items and is not passed here.
            ApplyTiming(_datasets["default"]);
            ApplyTiming(_datasets["practice"]);
            ApplyTiming(_datasets["remedial"]);
        }

        private void ApplyTiming(MuriStarterDataset dataset) {
            foreach(MuriStarterDatasetItem trial in dataset.Trials) {
                trial.stimDuration = _config.timingConfig.stimDisplayTime;
                trial.responseTimoutTime = _config.timingConfig.responseTimeOutTime;
            }
        }

        public virtual MuriStarterDataset DatasetWithKey(string key) {
            // An unknown key logs an error and returns null rather than throwing.
            if(!_datasets.ContainsKey(key)) {
                Debug.LogError(
                    $"[MuriStarterDataSource] DatasetWithKey - ERROR: invalid key: {key}\n");
                return null;
            }

            return _datasets[key];
        }
    }
}
