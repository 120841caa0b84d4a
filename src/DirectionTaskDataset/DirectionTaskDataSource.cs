/*
 * Data source that, once configured, keeps two datasets built from the same dataset config under
 * the keys "assessment" and "taskOnly", and hands them out by key. Configure must run first,
 * because the dictionary is created there.
 */
using System.Collections.Generic;
using TaskPattern;

namespace DirectionTaskDataset
{
    public class DirectionTaskDataSource : ITaskDataSource
    {
        protected DirectionTaskDataSourceConfig _config;
        protected Dictionary<string, DirectionTaskDataset> _datasets;

        public void Configure(ITaskDataSourceConfig config)
        {
            // The as cast yields null for any other config type, and CreateDataSets then throws
            // when it reads DatasetConfig.
            _config = config as DirectionTaskDataSourceConfig;
            CreateDataSets();
        }

        protected virtual void CreateDataSets()
        {
            _datasets = new Dictionary<string, DirectionTaskDataset>();
            // Both datasets share the config's StimulusDirection object, so the TrialSequence draw
            // made by the second constructor replaces the first one.
            _datasets.Add("assessment", new DirectionTaskDataset(_config.DatasetConfig).CreateTrials());
            _datasets.Add("taskOnly", new DirectionTaskDataset(_config.DatasetConfig).CreateTrials());
        }

        public virtual DirectionTaskDataset DatasetWithKey(string key)
        {
            // An unknown key returns null instead of throwing.
            if (!_datasets.ContainsKey(key))
            {
                return null;
            }

            return _datasets[key];
        }
    }
}
