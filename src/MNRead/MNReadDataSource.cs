/*
 * Builds MNRead datasets and serves them by name. Configure keeps the config and rebuilds the
 * dataset dictionary, which holds one "assessment" dataset made from the stimulus set keyed
 * "default". DatasetWithKey then looks datasets up. Datasets are built inside Configure, so
 * StimulusSets must be assigned before Configure is called; otherwise the dataset gets no items.
 */
using System.Collections.Generic;
using RALNOFEN.Utility.JSON;
using LightJson;
using NewMuriHub;
using TaskPattern;
using UnityEngine;

namespace MNRead
{
    public class MNReadDataSource : MuriHubDataSource
    {
        private MNReadDataSourceConfig _config;

        public List<MNReadStimulusSet> StimulusSets { get; set; }


        private Dictionary<string, MNReadDataset> _datasets;
        
        public void Configure(ITaskDataSourceConfig config)
        {
            _config = config as MNReadDataSourceConfig;

            CreateDataSets();
        }
        
        /// <summary>
        /// Replaces any earlier dictionary, so calling Configure again discards datasets built
        /// before.
        /// </summary>
        protected virtual void CreateDataSets()
        {
            _datasets = new Dictionary<string, MNReadDataset>();
            AddAssessment();

        }

        private void AddAssessment()
        {
            AddDataset("assessment", "default");
        }

        private void AddDataset(string datasetKey, string stimuliKey)
        {
            
            var dataset = new MNReadDataset(new MNReadDatasetConfig())
                .CreateDataset(StimulusSetWithKey(stimuliKey));
            // Dictionary.Add throws ArgumentException if the same dataset key is added twice.
            _datasets.Add(datasetKey, dataset);
        }

        
        public virtual MNReadDataset DatasetWithKey(string key)
        {
            // An unknown key logs an error and returns null instead of throwing.
            if (!_datasets.ContainsKey(key))
            {
                Debug.LogError(
                    $"[MNReadDataSource] DatasetWithKey - ERROR: invalid key: {key}\n");
                return null;
            }

            return _datasets[key];
        }
        
        
        /// <summary>
        /// Returns the first set whose key matches. It returns null if none matches or if the list
        /// is unset.
        /// </summary>
        public virtual MNReadStimulusSet StimulusSetWithKey(string key)
        {
            if (StimulusSets == null)
            {
                Debug.Log("No stimulus sets found in datasource");
                return null;
            }
            
            MNReadStimulusSet stimulusSet = null;
            for (int i = 0; i < StimulusSets.Count; i++)
            {
                if (StimulusSets[i].key == key)
                {
                    stimulusSet = StimulusSets[i];
                    break;
                }
            }

            return stimulusSet;
        }

    }
}
