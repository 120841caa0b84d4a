/*
 * Builds the flanker trial datasets and keeps them in a dictionary under string keys, which task
 * builders look up through DatasetWithKey. Which datasets exist depends on the config. A non-Full
 * taskOnlyType yields "practice", "remedial" and "taskOnly". Full yields "assessment", plus
 * "practice" and "remedial" when they are enabled. Each Add method first builds a fresh dataset
 * config holding a sequence algorithm, hands it to a new dataset and then asks that dataset to
 * create its trials.
 */
using System.Collections.Generic;
using UnityEngine;
using TaskPattern;
using EFMatCongruency;
using SequenceGeneratorAlgorithm;

namespace EFMatFlanker
{
    public class EFMatFlankerDataSource : EFMatCongruencyDataSource
    {
        /// <summary>
        /// Every CreateDatasetConfig call replaces this with a new object; each dataset keeps the
        /// instance it was given, so later replacements leave datasets already added unchanged.
        /// </summary>
        private EFMatFlankerDatasetConfig _datasetConfig;

        private Dictionary<string, EFMatCongruencyDataset> _datasets;

        /// <summary>
        /// Config must be an EFMatFlankerDataSourceConfig; for any other type the `as` cast yields
        /// null.
        /// </summary>
        private EFMatFlankerDataSourceConfig _config { get { return Config as EFMatFlankerDataSourceConfig; } }

        protected override void CreateDataSets()
        {
            _datasets = new Dictionary<string, EFMatCongruencyDataset>();
            
            if (_config.taskOnlyType != EFMatCongruencyTaskConfig.TaskOnlyType.Full)
            {
                AddPracticeDataset();
                AddRemedialDataset();
                AddTaskOnlyTask();
                return;
            }
            
            if (_config.enablePractice)
            {
                AddPracticeDataset();
                // Remedial is only added inside the practice branch, so enableRemedial has no
                // effect when practice is disabled.
                if (_config.enableRemedial)
                {
                    AddRemedialDataset();
                }
            }

            AddAssessmentDataset();
        }

        public override EFMatCongruencyDataset DatasetWithKey(string key)
        {
            // Throws KeyNotFoundException for a key the current configuration did not add, e.g.
            // "assessment" when taskOnlyType is not Full.
            return _datasets[key];
        }

        private void AddTaskOnlyTask()
        {
            var taskOnly = new EFMatFlankerDatasetMixedAssessment();
            CreateDatasetConfig(_config.algorithm);
            taskOnly.SetDatasetConfig(_datasetConfig);
            taskOnly.CreateTrials(_config.practiceRoundsPerStim);
            _datasets.Add("taskOnly", taskOnly);
        }
        
        private void AddPracticeDataset()
        {
            var practiceDataset = new EFMatFlankerDatasetMixedPractice();
            // Practice and remedial each get their own generator instance, so their sequences are
            // produced separately from each other and from the configured algorithm.
            var algo = new EFMatFlankerPracticeSequenceGenerator
            {
                PracticeRoundsPerStim = _config.practiceRoundsPerStim,
            };
            CreateDatasetConfig(algo);
            practiceDataset.SetDatasetConfig(_datasetConfig);
            practiceDataset.CreateTrials(_config.practiceRoundsPerStim);
            _datasets.Add("practice", practiceDataset);
        }

        private void AddRemedialDataset()
        {
            var practiceDataset = new EFMatFlankerDatasetMixedPractice();
            var algo = new EFMatFlankerPracticeSequenceGenerator
            {
                PracticeRoundsPerStim = _config.practiceRoundsPerStim,
            };
            CreateDatasetConfig(algo);
            practiceDataset.SetDatasetConfig(_datasetConfig);
            practiceDataset.CreateTrials(_config.practiceRoundsPerStim);
            _datasets.Add("remedial", practiceDataset);
        }

        private void AddAssessmentDataset()
        {
            var assessmentDataset = new EFMatFlankerDatasetMixedAssessment();
            CreateDatasetConfig(_config.algorithm);
            assessmentDataset.SetDatasetConfig(_datasetConfig);
            assessmentDataset.CreateTrials(_config.practiceRoundsPerStim);
            _datasets.Add("assessment", assessmentDataset);
        }

        private void CreateDatasetConfig(ISequenceGeneratorAlgorithm algorithm)
        {
            _datasetConfig = new EFMatFlankerDatasetConfig
            {
                Algorithm = algorithm,
            };
        }
        
    }
}
