/*
 * Settings for one Stroop run: dataset selection inputs, stage flags, fixed trial lists, response
 * button layout and timing. The task uses dataset for scoring and passes isLinearLayout and
 * showKeyLabels into every response view config.
 */
using JALVOTIA.Core;
using TaskPattern;
using Algorithm.ItemSelector;
using Algorithm.AlgorithmTimeConstraints;
using UnityEngine;

namespace NewDmccStroop
{
    public class DmccStroopTaskConfig : CoreTaskConfig, ITaskConfig, ITaskTimingConfigSource, ICoreTaskLoggingMetaSource
    {
        public ICoreTaskLoggingMeta LoggingMeta { get; set; }

        public string datasetId;
        public string trialJsonFile;
        public DmccStroopDataSource dataSource;
        /// <summary>
        /// Its Evaluator decides correctness in DmccStroopTask.IsCorrect.
        /// </summary>
        public DmccStroopDataset dataset;
        public DmccStroopStimulusSet stimulusSet;

        public bool taskOnly;
        public bool enableTutorial;
        public bool enablePractice;
        public bool enableRemedial;

        public string fixedTrials;
        public string fixedPracticeTrials;

        // Buttons for response view
        public bool isLinearLayout = true;
        public bool showKeyLabels = true;

        /// <summary>
        /// The feedback properties narrow this to DmccStroopTimingConfig with `as`.
        /// </summary>
        public ITaskTimingConfig TimingConfig { get; set; }
        public bool UseTrialCount { get; set; }
        public int TrialCount { get; set; }

        public IItemSelector SelectorAlgorithm { get; set; }
        public IAlgorithimTimeConstraints TimeConstraint { get; set; }
    }
}
