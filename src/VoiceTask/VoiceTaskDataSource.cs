/*
 * Builds and serves the voice task's datasets. Configure stores the config and rebuilds the
 * dictionary, which holds a single "assessment" entry. Its trial blocks come from the JSON
 * override and are shuffled by CreateTrials. DatasetWithKey returns null for any other key.
 */
using System;
using System.Collections.Generic;
using TaskPattern;
using RALNOFEN.UI.Dialogs;
using EFMat;
using UnityEngine;
using LightJson;

namespace VoiceTask
{
    public class VoiceTaskDataSource : ITaskDataSource
    {
        protected VoiceTaskDataSourceConfig _config;
        protected Dictionary<string, VoiceTaskDataset> _datasets;

        public void Configure(ITaskDataSourceConfig config)
        {
            _config = config as VoiceTaskDataSourceConfig;
            CreateDataSets();
        }
        
        protected VoiceItemWrapper LoadTrialDataJson()
        {
            VoiceItemWrapper Trials = null;
            JsonValue json = _config.TrialBlockJsonOverride;
            // A JsonValue equal to its default counts as no override, so an error is logged and
            // the loader gets null instead of JSON text.
            if (!json.Equals(default(JsonValue)))
            {
                json = _config.TrialBlockJsonOverride;
                Trials = JsonLoader.LoadJson<VoiceItemWrapper>(json.ToString());
            }
            else
            {
                Debug.LogError("No trial block url");
                Trials = JsonLoader.LoadJson<VoiceItemWrapper>(null);
            }
            return Trials;
        }

        protected virtual void CreateDataSets()
        {
            _datasets = new Dictionary<string, VoiceTaskDataset>();
            CreateAssessment();
        }
        
        void CreateAssessment()
        {
            var datasetConfig = new VoiceTaskDatasetConfig(
                _config.TaskConfig.Algorithm,
                LoadTrialDataJson(),
                _config.TaskConfig.maxNumberOfResponseSet,
                _config.TaskConfig.maxNumberOfAnswer);

            // CreateTrials shuffles the trial blocks in place and returns the same dataset, so the
            // stored object is already in run order.
            _datasets.Add("assessment",
                new VoiceTaskDataset(datasetConfig).CreateTrials());
        }

        public virtual VoiceTaskDataset DatasetWithKey(string key)
        {
            return _datasets.TryGetValue(key, out var dataset) ? dataset : null;
        }
    }
}
