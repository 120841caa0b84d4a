using Algorithm.AlgorithmTimeConstraints;
using Algorithm.ItemSelector;
using JALVOTIA.Core;
using NewMuri;
using TaskPattern;

namespace NewDalbeVia
{
    /// <summary>
    /// Flanker settings built by the panel from the stage. The tasks provider gives each builder a
    /// shallow copy, on which the builder stores its data source, dataset and stimulus set.
    /// TimingConfig must be a DalbeViaTimingConfig; the tasks provider casts it directly.
    /// </summary>
    public class DalbeViaTaskConfig : CoreTaskConfig, ITaskConfig, ITaskTimingConfigSource, ICoreTaskLoggingMetaSource
    {
        public DalbeViaDataSource dataSource;
        public DalbeViaDataset dataset;
        public DalbeViaStimulusSet stimulusSet;

        public bool taskOnly;
        public bool enableAssessment = true;
        public bool enableTutorial = true;
        public bool enablePractice = true;
        public bool enableRemedial = true;
        public bool enableNewTutorial;

        public double enabledResponseButtonOpacity = 1.0;
        public double disabledResponseButtonOpacity = 0.25;
        /// <summary>
        /// Added to the stimulus's y position.
        /// </summary>
        public double stimulusVerticalOffset;

        /// <summary>
        /// Comma-separated indices into the trial file; empty means every trial in file order.
        /// </summary>
        public string fixedTrials;
        public string fixedPracticeTrials;
        public string datasetId;
        public string trialJsonFile;

        public ICoreTaskLoggingMeta LoggingMeta { get; set; }
        public ITaskTimingConfig TimingConfig { get; set; }
        public GeneralTaskResponseKeyboardInputConfig KeyboardConfig { get; set; }
        public MuriFeedbackSettings FeedbackSettings { get; set; }
        public bool UseTrialCount { get; set; }
        public int TrialCount { get; set; }
        /// <summary>
        /// Practice fails when its errors reach this count.
        /// </summary>
        public int PracticeErrorsForRemedial { get; set; }
        public IItemSelector SelectorAlgorithm { get; set; }
        public IAlgorithimTimeConstraints TimeConstraint { get; set; }
        public SquaredCompressedConfig CompressedConfig { get; set; }
    }
}
