using Algorithm.AdaptiveDifficultyAlgorithm;
using EFMat;
using RALNOFEN.SequenceType;
using TaskPattern;

namespace CoreSpan
{
    /// <summary>
    /// Settings of a letter-number span stage; CoreSpanTask reads them for each trial. The
    /// builders set dataSource and dataset.
    /// </summary>
    public class CoreSpanTaskConfig : ITaskConfig, IEFMatHasLoggingMeta, ITaskTimingConfigSource
    {
        /// <summary>Runs one phase alone instead of practice, remedial and assessment.</summary>
        public enum TaskOnlyType
        {
            None,
            Practice,
            PracticeAndRemedial,
            Assessment
        }

        public CoreSpanDataSource dataSource;
        public CoreSpanDataset dataset;
        public string stimulusSetKey;

        public TaskOnlyType taskOnlyType;
        public bool enablePractice;
        public bool enableRemedial;
        /// <summary>When false, practice never fails, so remedial does not run.</summary>
        public bool usingRemedial;
        /// <summary>Practice fails, and remedial runs, from this many wrong trials on.</summary>
        public int practiceErrorsForRemedial;
        /// <summary>How many backspaces one response may use.</summary>
        public int backSpaceLimit;

        /// <summary>Comma-separated sequences, e.g. "7F3, G5D2, R9M4".</summary>
        public string customPracticeTrials;
        public string customRemedialTrials;

        /// <summary>Sets the span length of each assessment trial and ends the assessment.</summary>
        public IAdaptiveDifficultyAlgorithm difficultyAlgorithm;
        /// <summary>Fixed assessment sequences; without them the sequences are drawn at random.</summary>
        public ISequencesType sequences;

        public EFMatLoggingMeta LoggingMeta { get; set; }
        public ITaskTimingConfig TimingConfig { get; set; }
    }
}
