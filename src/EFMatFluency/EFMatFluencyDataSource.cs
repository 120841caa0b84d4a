/*
 * Builds the datasets a fluency task draws trials from and stores them by key: "assessment",
 * "practice", "remedial" and "tutorial". Configure must run before DatasetWithKey, because it
 * stores the config and fills the dictionary. The assessment dataset is chosen from config flags,
 * with the first true flag winning in this order: the timed combined set, the fixed set, the
 * random set. When none of these is set, a block-randomised dataset is built from whichever
 * operation number sets are enabled.
 */
using System.Collections.Generic;
using TaskPattern;

namespace EFMatFluency
{
    public class EFMatFluencyDataSource : ITaskDataSource
    {
        private EFMatFluencyDataSourceConfig _config;

        private Dictionary<string, EFMatFluencyDataset> _datasets;

        public void Configure(ITaskDataSourceConfig config)
        {
            // The config must be an EFMatFluencyDataSourceConfig; `as` gives null for any other
            // type.
            _config = config as EFMatFluencyDataSourceConfig;
            CreateDatasets();
        }

        private void CreateDatasets()
        {
            // A fresh dictionary on each Configure replaces every earlier dataset. Dictionary.Add
            // throws on a repeated key, which cannot happen here because each key is added once
            // and only one assessment branch runs.
            _datasets = new Dictionary<string, EFMatFluencyDataset>();

            AddConfigedAssessment();

            AddPractice();
            AddRemedial();
            AddNewTutorial();
        }

        private void AddConfigedAssessment()
        {
            var numberSet = _config.numberSet;

            // The early returns make these three flags exclusive and give them priority over all
            // of the per-operation flags below.
            if (_config.randomFixedDataset)
            {
                AddAssessment();
                return;
            }
            else if (_config.wjDataset)
            {
                AddWJAssessment();
                return;
            }
            else if (_config.qmDataset)
            {
                AddQMAssessment();
                return;
            }

            // Each enabled operation adds one list, chosen by numberSet: 1 gives NumberSet1, 2
            // gives NumberSet2, and any other value, including the default 0, gives the full
            // NumberSet. For example, additionDataset with numberSet 2 adds the 60-item addition
            // list.
            var numberSets = new List<List<string>>();

            if (_config.additionDataset)
            {
                if (numberSet == 1)
                {
                    numberSets.Add(new EFMatFluencyNumberSetAddition().NumberSet1());
                }
                else if (numberSet == 2)
                {
                    numberSets.Add(new EFMatFluencyNumberSetAddition().NumberSet2());
                }
                else
                {
                    numberSets.Add(new EFMatFluencyNumberSetAddition().NumberSet());
                }
            }

            if (_config.subtractionDataset)
            {
                if (numberSet == 1)
                {
                    numberSets.Add(new EFMatFluencyNumberSetSubtraction().NumberSet1());
                }
                else if (numberSet == 2)
                {
                    numberSets.Add(new EFMatFluencyNumberSetSubtraction().NumberSet2());
                }
                else
                {
                    numberSets.Add(new EFMatFluencyNumberSetSubtraction().NumberSet());    
                }
            }

            if (_config.multiplicationDataset)
            {
                if (numberSet == 1)
                {
                    numberSets.Add(new EFMatFluencyNumberSetMultiplication().NumberSet1());
                }
                else if (numberSet == 2)
                {
                    numberSets.Add(new EFMatFluencyNumberSetMultiplication().NumberSet2());
                }
                else
                {
                    numberSets.Add(new EFMatFluencyNumberSetMultiplication().NumberSet());
                }
            }

            if (_config.divisionDataset)
            {
                if (numberSet == 1)
                {
                    numberSets.Add(new EFMatFluencyNumberSetDivision().NumberSet1());
                }
                else if (numberSet == 2)
                {
                    numberSets.Add(new EFMatFluencyNumberSetDivision().NumberSet2());
                }
                else
                {
                    numberSets.Add(new EFMatFluencyNumberSetDivision().NumberSet());
                }
            }

            if (_config.allOperationsDataset)
            {
                // The mixed-operation list is added as one more set beside any single-operation
                // sets, not in place of them.
                numberSets.Add(new EFMatFluencyNumberSetAll().NumberSet());
            }

            // The numberSet config is stored, but the overload used below receives the lists
            // directly, so that value is not read again here.
            var ds = new EFMatFluencyRandomBlockDataset();

            ds.Configure(new EFMatFluencyRandomBlockDatasetConfig()
            {
                numberSet = numberSet
            });
            
            // blockSampleCountPerNumberSet becomes the number of items taken from each set per
            // block. With no operation flags set, numberSets is empty and the assessment has zero
            // trials.
            _datasets.Add("assessment", ds.CreateTrials(_config.blockSampleCountPerNumberSet, numberSets));
        }

        private void AddQMAssessment()
        {
            _datasets.Add("assessment", new EFMatFluencyRandomDataset().CreateTrials());
        }

        private void AddWJAssessment()
        {
            _datasets.Add("assessment", new EFMatFluencyFixedDataset().CreateTrials());
        }
        
        private void AddAssessment()
        {
            var ds = new EFMatFluencyCombinedDataset();
            // Converts the configured duration into the units the combined dataset compares
            // against; the default 10 becomes 10000.
            ds.durationPerSet = _config.durationPerSet * 1000;
            _datasets.Add("assessment", ds.CreateTrials(_config.randomSetFirst));
        }

        private void AddPractice()
        {
            _datasets.Add("practice", new EFMatFluencyPracticeDataset().CreateTrials());
        }

        /// <summary>
        /// A separate instance of the practice dataset, so remedial and practice hold the same two
        /// trials without sharing a list.
        /// </summary>
        private void AddRemedial()
        {
            _datasets.Add("remedial", new EFMatFluencyPracticeDataset().CreateTrials());
        }

        private void AddNewTutorial()
        {
            _datasets.Add("tutorial", new EFMatFluencyTutorialDataset().CreateTrials());
        }

        public EFMatFluencyDataset DatasetWithKey(string key)
        {
            // Uses the dictionary indexer, which throws KeyNotFoundException for any key other
            // than the four added in CreateDatasets.
            return _datasets[key];
        }
    }
}
