using EFMat;
using NewMuri;
using TaskPattern;

namespace EFMatFluency
{
    /// <summary>
    /// Settings of a fluency run: which stages are built, which number sets the assessment draws
    /// from, and the per-stage copies of the data source and dataset the builders fill in.
    /// </summary>
    public class EFMatFluencyTaskConfig : ITaskConfig, IEFMatHasLoggingMeta, ITaskTimingConfigSource
    {
        // Stages
        public bool enableNewTutorial = false;
        public bool taskOnly = false;
        public bool enableTutorial = true;
        public bool enablePractice = true;
        public bool enableRemedial = true;
        public bool enableAssessment = true;

        /// <summary>Practice misses (timeouts included) at which the remedial stage runs.</summary>
        public int practiceErrorsForRemedial = 1;

        /// <summary>Whether the assessment shows its countdown.</summary>
        public bool showTimer = true;

        // Assessment dataset
        public bool randomSetFirst = false;
        public int blockSampleCountPerNumberSet = 1;
        /// <summary>Seconds each set of the combined dataset runs before the other set takes over.</summary>
        public double durationPerSet = 10;
        public bool qmDataset = false;
        public bool wjDataset = false;
        public bool additionDataset = false;
        public bool subtractionDataset = false;
        public bool multiplicationDataset = false;
        public bool divisionDataset = false;
        public bool allOperationsDataset = false;
        public bool randomFixedDataset = false;
        /// <summary>1 or 2 picks that half of each operation's facts; any other value all of them.</summary>
        public int numberSet = 0;
        public FluencyDatasetList datasetList = FluencyDatasetList.Addition;

        // Filled in by each stage builder on its own copy
        public EFMatFluencyDataSource dataSource;
        public EFMatFluencyDataset dataset;

        public MuriFeedbackSettings feedbackSettings;

        public EFMatLoggingMeta LoggingMeta { get; set; }
        public ITaskTimingConfig TimingConfig { get; set; }

        /// <summary>
        /// The assessment datasets a stage can pick; the panel turns the pick into the dataset
        /// flags above.
        /// </summary>
        public enum FluencyDatasetList
        {
            Addition = 0,
            Subtraction,
            Multiplication,
            Division,
            AllOperations,
            Mixed,
            QM,
            WJ,
            RandomFixed,
            MAX
        }

        /// <summary>
        /// Sets the flag of the picked dataset; Mixed takes the four single-operation sets
        /// together.
        /// </summary>
        public void SelectDataset(FluencyDatasetList list)
        {
            datasetList = list;
            additionDataset = list == FluencyDatasetList.Addition || list == FluencyDatasetList.Mixed;
            subtractionDataset = list == FluencyDatasetList.Subtraction || list == FluencyDatasetList.Mixed;
            multiplicationDataset = list == FluencyDatasetList.Multiplication || list == FluencyDatasetList.Mixed;
            divisionDataset = list == FluencyDatasetList.Division || list == FluencyDatasetList.Mixed;
            allOperationsDataset = list == FluencyDatasetList.AllOperations;
            qmDataset = list == FluencyDatasetList.QM;
            wjDataset = list == FluencyDatasetList.WJ;
            randomFixedDataset = list == FluencyDatasetList.RandomFixed;
        }
    }

    /// <summary>
    /// Seconds: the response window of a trial, the feedback and the pause before each trial,
    /// and the length of the whole timed assessment (0: untimed).
    /// </summary>
    public class EFMatFluencyTimingConfig : GeneralTaskTimingConfig
    {
        public float responseTime = 15f;
        public float feedbackTime = 1f;
        public float itiTime = 0.5f;
        public float assessmentTimer = 180f;
    }

    public class EFMatFluencyTaskViewConfig : ITaskViewConfig
    {
        public bool showTimer;
        /// <summary>Seconds the countdown starts from.</summary>
        public float assessmentTimer;
    }
}
