/*
 * Holds the datasets the Mot task builders draw from, keyed "practice", "remedial" and
 * "assessment". Configure must run before DatasetWithKey, because it stores the config and builds
 * the dictionary. In any task-only mode all three datasets are built. Otherwise practice is built
 * only when enabled, remedial only when practice is also enabled, and assessment always. Practice
 * and remedial get a fixed custom trial queue, while assessment gets per-block counts for adaptive
 * trials.
 */
using System.Collections.Generic;
using TaskPattern;
using UnityEngine;

namespace Mot
{
    public class MotDataSource : ITaskDataSource
    {
        private MotDataSourceConfig _config;
        private Dictionary<string, MotDataset> _datasets;
        public List<MotStimulusSet> StimulusSets { get; set; }

        public void Configure(ITaskDataSourceConfig config)
        {
            _config = config as MotDataSourceConfig;
            CreateDataSets();
        }

        /// <summary>
        /// Each call replaces the dictionary, so calling Configure again discards the earlier
        /// datasets.
        /// </summary>
        protected virtual void CreateDataSets()
        {
            _datasets = new Dictionary<string, MotDataset>();

            // Task-only modes ignore the enable flags and build every dataset.
            if (_config.taskOnlyType != MotTaskConfig.TaskOnlyType.None)
            {
                AddPractice();
                AddRemedial();
                AddAssessment();
                return;
            }

            if (_config.enablePractice)
            {
                AddPractice();

                // Remedial is nested under practice, so enableRemedial without enablePractice
                // yields no remedial dataset.
                if (_config.enableRemedial)
                {
                    AddRemedial();
                }
            }

            AddAssessment();
        }

        private void AddPractice()
        {
            _datasets.Add("practice", new MotDataset(_config).CreateCustomTrials().CreateEvaluator());
        }

        private void AddRemedial()
        {
            _datasets.Add("remedial", new MotDataset(_config).CreateCustomTrials().CreateEvaluator());
        }

        private void AddAssessment()
        {
            _datasets.Add("assessment", new MotDataset(_config).CreateTrials().CreateEvaluator());
        }

        /// <summary>
        /// An unknown key logs an error and returns null instead of throwing.
        /// </summary>
        public virtual MotDataset DatasetWithKey(string key)
        {
            if (!_datasets.ContainsKey(key))
            {
                Debug.LogError("[MotDataSource] DatasetWithKey - ERROR: invalid key: " + key + "\n");
                return null;
            }
            return _datasets[key];
        }

        /// <summary>
        /// Linear search where the first match wins; returns null when the list is unset or no key
        /// matches.
        /// </summary>
        public virtual MotStimulusSet StimulusSetWithKey(string key)
        {
            if (StimulusSets == null) { return null; }

            MotStimulusSet set = null;
            for (int i = 0; i < StimulusSets.Count; i++)
            {
                if (StimulusSets[i].key == key)
                {
                    set = StimulusSets[i];
                    break;
                }
            }
            return set;
        }
    }
}
