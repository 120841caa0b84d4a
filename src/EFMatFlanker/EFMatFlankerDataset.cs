/*
 * Base flanker dataset plus the config types that feed it. A dataset holds a config whose
 * Algorithm produces its trial list, and subclasses fill Trials and Count in CreateTrials. The
 * data source config carries the stage flags and the algorithm that the data source reads.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;

namespace EFMatFlanker
{

    public class EFMatFlankerDataset : EFMatCongruencyDataset
    {
        public EFMatFlankerDatasetConfig _config;

        protected SequenceGeneratorAlgorithm.ISequenceGeneratorAlgorithm _algorithm;

        public string DatasetId { get; protected set; }
        public List<EFMatCongruencyDatasetItem> Trials { get; protected set; }

        public virtual EFMatFlankerDataset CreateTrials(int roundsPerStim) { return this; }

        public void SetDatasetConfig(EFMatFlankerDatasetConfig config)
        {
            _config = config;
            Debug.Log(_config.Algorithm);
        }

        protected List<EFMatCongruencyDatasetItem> GenerateSequence()
        {
            // The algorithm is taken from the config and initialized on the first call only; later
            // calls reuse it without reinitializing, so SetDatasetConfig must run before the first
            // CreateTrials.
            if (_algorithm == null) 
            { 
                _algorithm = _config.Algorithm; 
                _algorithm.Initialize();
            }
            return _algorithm.GenerateSequence();
        }

    }

    public class EFMatFlankerDatasetConfig : EFMatFlankerDataset
    {
        public SequenceGeneratorAlgorithm.ISequenceGeneratorAlgorithm Algorithm;
    }

    public class EFMatFlankerDataSourceConfig : EFMatCongruencyDataSourceConfig
    {
        // Setup 
        public new EFMatCongruencyTaskConfig.TaskOnlyType taskOnlyType;
        public new bool enableTutorial = true;
        public new bool enablePractice = true;
        public new bool enableRemedial = true;
        // Local Config 
        public int practiceRoundsPerStim;
        public int assessmentRoundsPerStim;

        public SequenceGeneratorAlgorithm.ISequenceGeneratorAlgorithm algorithm { get; set; }
    }
}
