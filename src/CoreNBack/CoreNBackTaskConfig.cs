using Algorithm.AdaptiveDifficultyAlgorithm;
using CoreSessionTimer;
using EFMat;
using RALNOFEN.Parameters;
using TaskPattern;

namespace CoreNBack
{
    /// <summary>
    /// Settings of an n-back stage; the builders set dataSource and dataset. Each block is
    /// numTrials pictures at one n-back level, numTargets of them repeating the picture n back and
    /// numLures repeating the one a place nearer or further back.
    /// </summary>
    public class CoreNBackTaskConfig : ITaskConfig, IEFMatHasLoggingMeta, ITaskTimingConfigSource
    {
        /// <summary>Runs one phase alone instead of practice, remedial and assessment.</summary>
        public enum TaskOnlyType
        {
            None,
            Practice,
            PracticeAndRemedial,
            Assessment
        }

        public CoreNBackDataSource dataSource;
        public CoreNBackDataset dataset;

        public TaskOnlyType taskOnlyType;
        public bool enablePractice;
        public bool enableRemedial;
        public bool tutorialMode;

        public CoreNBackDatasetItem.StimType stimType;
        public string stimulusSetKey;
        public int numTrials;
        public int numTargets;
        public int numLures;
        public int numItemsInStimSet;
        /// <summary>Comma-separated picture indices, e.g. "0, 1, 1, 2"; empty draws the block.</summary>
        public string fixedPracticeTrials;
        public string fixedRemedialTrials;
        public string fixedTutorialTrials;

        /// <summary>Above 0, the level the algorithm starts at.</summary>
        public int startingDifficulty;
        /// <summary>Sets the level of each block (one algorithm trial a block) and ends the assessment.</summary>
        public IAdaptiveDifficultyAlgorithm difficultyAlgorithm;
        public INBackDifficultyChangeProperties difficultyChangeProperties;
        public bool saveAlgorithmState;
        public string algorithmStateKey;
        public bool resetAlgorithmState;
        public ISessionTimedTaskProperties sessionTimedTaskProperties;

        public bool showAssessmentFeedback;
        public bool showFeedbackSquare;
        public float stimSizeScale = 1f;
        public bool disableBackgroundImage;
        public bool enableAudio;

        public EFMatLoggingMeta LoggingMeta { get; set; }
        public ITaskTimingConfig TimingConfig { get; set; }
    }

    /// <summary>
    /// Seconds: each picture waits responseTimeoutTime for the press; the feedback square stays
    /// feedbackLingerDuration and the standard feedback feedbackTime; itiAfterFeedback passes
    /// before the next picture.
    /// </summary>
    public class CoreNBackTimingConfig : GeneralTaskTimingConfig
    {
        public float responseTimeoutTime = 2.5f;
        public float feedbackTime = 1f;
        public float feedbackLingerDuration = 0.3f;
        public float itiAfterFeedback = 0.2f;
    }

    /// <summary>When a block counts as passed, so that the difficulty algorithm steps up.</summary>
    public interface INBackDifficultyChangeProperties : IPropertyGroup
    {
        bool BlockPassed(int numCorrect, int numTrials);
    }

    /// <summary>A block passes when its share of correct answers (presses and holds) reaches MinAccuracyToPass.</summary>
    [PropertyChoiceTitle("Block Accuracy", "NBackDifficultyChangeProperties")]
    [DoubleFieldDisplay("MinAccuracyToPass", "Minimum Block Accuracy To Pass", 0.8, 0, 1)]
    public class NBackDifficultyChangeProperties : CommonPropertyGroup, INBackDifficultyChangeProperties
    {
        [DisplayInputField("MinAccuracyToPass")]
        public double MinAccuracyToPass { get; set; }

        public bool BlockPassed(int numCorrect, int numTrials) =>
            numTrials > 0 && (double)numCorrect / numTrials + 0.000000001 >= MinAccuracyToPass;
    }

    /// <summary>The n-back levels run from 1; one block is one trial of these algorithms.</summary>
    [IntFieldDisplay(nameof(StartingDifficulty), "Starting Level", 1, 1, 9)]
    [IntFieldDisplay(nameof(MaximumDifficulty), "Maximum Level", 9, 1, 9)]
    [IntFieldDisplay(nameof(TrialsPerLevel), "Blocks Per Level", 1, 1)]
    [IntFieldDisplay(nameof(MaximumErrorsToAdvance), "Maximum Failed Blocks To Advance", 0, 0)]
    [IntFieldDisplay(nameof(AlwaysAdvancedToDifficulty), "Always Advance To Level", 1, 1)]
    [BoolDisplay(nameof(ShortCircuiting), "Short Circuiting", false)]
    public class CoreNBackStandardProgressionMaxErrorsAlgorithm : StandardDifficultyProgressionMaxErrorsAlgorithm
    {
    }

    [IntFieldDisplay(nameof(StartingDifficulty), "StartingDifficulty", 1, 1, 9)]
    [IntFieldDisplay(nameof(MinimumDifficulty), "MinimumDifficulty", 1, 1, 9)]
    [IntFieldDisplay(nameof(MaximumDifficulty), "MaximumDifficulty", 9, 1, 9)]
    [IntFieldDisplay(nameof(NumHitsToProgress), "NumHitsToProgress", 1, 1, 10)]
    [IntFieldDisplay(nameof(NumErrorsToRegress), "NumErrorsToRegress", 1, 1, 10)]
    [IntFieldDisplay(nameof(ProgressionStepSize), "ProgressionStepSize", 1, 1, 10)]
    [IntFieldDisplay(nameof(RegressionStepSize), "RegressionStepSize", 1, 1, 10)]
    public class CoreNBackSimpleStaircaseAlgorithm : SimpleStaircaseDifficultyAlgorithm
    {
    }

    [IntFieldDisplay(nameof(StartingDifficulty), "StartingDifficulty", 1, 1, 9)]
    [IntFieldDisplay(nameof(MinimumDifficulty), "MinimumDifficulty", 1, 1, 9)]
    [IntFieldDisplay(nameof(MaximumDifficulty), "MaximumDifficulty", 9, 1, 9)]
    [DoubleFieldDisplay(nameof(MinAccuracyCutoff), "MinAccuracyCutoff", 0.6, 0f, 1f)]
    [DoubleFieldDisplay(nameof(MaxAccuracyCutoff), "MaxAccuracyCutoff", 0.8, 0f, 1f)]
    [DoubleFieldDisplay(nameof(StartingRatio), "StartingRatio", 0.75, 0f, 1f)]
    [DoubleFieldDisplay(nameof(FallbackRatio), "FallbackRatio", 0.82, 0f, 1f)]
    [DoubleFieldDisplay(nameof(Beta), "Beta", 0.95, 0f, 1f)]
    public class CoreNBackOnlineWeightedAlgorithm : OnlineWeightedAccuracyAlgorithm
    {
    }

    [IntFieldDisplay(nameof(StartingDifficulty), "StartingDifficulty", 1, 1, 9)]
    [IntFieldDisplay(nameof(MinimumDifficulty), "MinimumDifficulty", 1, 1, 9)]
    [IntFieldDisplay(nameof(MaximumDifficulty), "MaximumDifficulty", 9, 1, 9)]
    [DoubleFieldDisplay(nameof(MinAccuracyCutoff), "MinAccuracyCutoff", 0.6, 0f, 1f)]
    [DoubleFieldDisplay(nameof(MaxAccuracyCutoff), "MaxAccuracyCutoff", 0.8, 0f, 1f)]
    [DoubleFieldDisplay(nameof(InitialRatio), "InitialRatio", 0.75, 0f, 1f)]
    [DoubleFieldDisplay(nameof(ProgressionRatio), "ProgressionRatio", 0.75, 0f, 1f)]
    [DoubleFieldDisplay(nameof(FallbackRatio), "FallbackRatio", 0.82, 0f, 1f)]
    [DoubleFieldDisplay(nameof(Beta), "Beta", 0.95, 0f, 1f)]
    public class CoreNBackRecencyWeightedAlgorithm : RecencyWeightedAccuracyAlgorithm
    {
    }

    /// <summary>The levels of the blocks, comma-separated.</summary>
    [StringFieldDisplay(nameof(Trials), "Trials", "1, 2, 3")]
    public class CoreNBackFixedAlgorithm : FixedTrialsDifficultyAlgorithm
    {
    }
}
