/*
 * Builds the simple RT datasets and serves them by string key. With practice enabled it makes a
 * practice set and, if remedial rounds are also enabled, one remedial set per allowed attempt;
 * otherwise it makes only the assessment set. Every set loads the trial JSON for the same
 * DatasetId, and each generates its own trials.
 */
namespace GoNoGo
{
    using System.Collections.Generic;
    using UnityEngine;

    public class GoNoGoSimpleRTTaskDataSource : GoNoGoTaskDataSource
    {
        protected Dictionary<string, GoNoGoSimpleRTTaskDataset> _datasets;

        protected override void CreateDataSets()
        {
            _datasets = new Dictionary<string, GoNoGoSimpleRTTaskDataset>();

            if (_config.TaskConfig.EnablePractice)
            {
                CreatePractice();

                if (_config.TaskConfig.EnableRemedial)
                {
                    // Remedial sets are only created alongside practice, never alongside the
                    // assessment.
                    CreateRemedial(((SimpleRTTaskParameters)_config.TaskConfig.TaskParameters).MaxRemedialAttempts);
                }
            }
            else
            {
                CreateAssessment();
            }
        }

        private void CreateAssessment()
        {
            GoNoGoTaskDatasetConfig config = new GoNoGoTaskDatasetConfig
            {
                TaskConfig = _config.TaskConfig,
                TrialStimulusConfigs = LoadTrialDataJson(_config.DatasetId)
            };
            _datasets.Add("simple_rt_assessment", new GoNoGoSimpleRTTaskDataset(config).CreateTrials());
        }

        private void CreatePractice()
        {
            GoNoGoTaskDatasetConfig config = new GoNoGoTaskDatasetConfig
            {
                TaskConfig = _config.TaskConfig,
                TrialStimulusConfigs = LoadTrialDataJson(_config.DatasetId)
            };
            _datasets.Add("simple_rt_practice", new GoNoGoSimpleRTTaskDataset(config).CreateTrials());
        }

        private void CreateRemedial(int remedialCount)
        {
            GoNoGoTaskDatasetConfig config = new GoNoGoTaskDatasetConfig
            {
                TaskConfig = _config.TaskConfig,
                TrialStimulusConfigs = LoadTrialDataJson(_config.DatasetId)
            };

            // Keys start at 0; for example, 3 attempts give "simple_rt_remedial_0" through
            // "simple_rt_remedial_2". A count of 0 or less creates none, and one config object is
            // used by every remedial set.
            for (int i = 0; i < remedialCount; i++)
            {
                _datasets.Add("simple_rt_remedial_" + i.ToString(), new GoNoGoSimpleRTTaskDataset(config).CreateTrials());
            }
        }

        public GoNoGoSimpleRTTaskDataset DatasetWithKey(string key) 
        {
            // An unknown key yields null rather than the exception the dictionary indexer would
            // throw.
            if (!_datasets.ContainsKey(key))
            {
                return null;
            }
            return _datasets[key]; 
        }
    }

    
}
