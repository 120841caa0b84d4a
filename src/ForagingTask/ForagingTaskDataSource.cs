/*
 * Builds and hands out the foraging datasets. Configure stores the config and at once loads the
 * trial JSON into a single dataset kept under the key "assessment", which DatasetWithKey later
 * returns. Configure must run before DatasetWithKey, since it creates the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using RALNOFEN.Parameters.Algorithms;
using TaskPattern;
using _Tasks._EFMat.Shared.GTP;
using RALNOFEN.Utility;
using LightJson;
using NewMuri;
using Stimuli;

namespace ForagingTask
{
    public class ForagingTaskDataSource : ITaskDataSource

    {
        protected ForagingTaskDataSourceConfig _config;
        protected Dictionary<string, ForagingTaskDataset> _datasets;

        public void Configure(ITaskDataSourceConfig config)
        {
            _config = config as ForagingTaskDataSourceConfig;
            CreateDataSets();
        }
        protected ForagingWrapper LoadTrialDataJson(string dataSetId)
        {
            // A non-null JSON override replaces the asset lookup, and dataSetId is then ignored.
            if (!_config.DatasetSourceJsonOverride.IsNull)
            {
                return JsonLoader.LoadJson<ForagingWrapper>(_config.DatasetSourceJsonOverride.ToString());
            }

            return JsonLoader.LoadJson<ForagingWrapper>(_config.TaskConfig.DatasetSourceAssetSet.GetJsonText(dataSetId));
        }
        protected virtual void CreateDataSets()
        {
            _datasets = new Dictionary<string, ForagingTaskDataset>();
            CreateAssessment();
        }

        private void CreateAssessment()
        {
            var config = new ForagingTaskDatasetConfig(_config.TaskConfig.Algorithm, LoadTrialDataJson(_config.DatasetId));
            _datasets.Add("assessment", new ForagingTaskDataset(config).CreateTrials());
        }

        public virtual ForagingTaskDataset DatasetWithKey(string key)
        {
            // An unknown key yields null instead of throwing.
            return _datasets.ContainsKey(key) ? _datasets[key] : null;
        }
    }
}
