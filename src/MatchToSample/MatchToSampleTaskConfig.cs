/*
 * Holds the settings one match-to-sample run is built from; MatchToSampleTask reads it to build
 * the per-trial view configs, to score answers with the dataset's evaluator, and to decide when to
 * stop.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ItemSelector;
using NewMuri;
using JALVOTIA.Core;
using SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions;
using SimpleStimulusResponse.PART.StageInfoOptions.StimOptions;
using TaskPattern;

namespace MatchToSample {
    public class MatchToSampleTaskConfig : CoreTaskConfig, ITaskConfig, ITaskTimingConfigSource, ICoreTaskLoggingMetaSource {
        public MatchToSampleDataSource dataSource;
        public MatchToSampleDataset dataset;
        public bool taskOnly;
        public bool enableAssessment;
        public bool enablePractice;
        public bool enableRemedial;
        public bool enableNewTutorial;
        public MuriFeedbackSettings feedbackSettings;
        public bool useFeedbackContinueButton;
        public ICoreTaskLoggingMeta LoggingMeta { get; set; }
        public ITaskTimingConfig TimingConfig { get; set; }
        /// <summary>
        /// Copied into the response view as the active and inactive button alpha.
        /// </summary>
        public double enabledResponseButtonOpacity;
        public double disabledResponseButtonOpacity;
        public IAdaptiveDifficultyAlgorithm difficultyAlgorithm;
        public GeneralTaskResponseKeyboardInputConfig KeyboardConfig { get; set; }
        public MatchToSampleDatasetSourceAsset DatasetSourceAsset;

        public bool useDifficultyAlgorithm { get; set; }
        public IItemSelector itemSelector { get; set; }
        public ISimpleStimulusResponseStimulusOptions StimulusOptions { get; set; }
        public ISimpleStimulusResponseResponseOptions ResponseOptions { get; set; }
        public bool useSubmitButton;
        public string submitButtonText;
        public bool enableSkip;
        /// <summary>
        /// The response view upper-cases and parses this into the skip key.
        /// </summary>
        public string skipButtonKey;
        public float MasterVolume { get; set; }

        public bool disableResponseDuringStim;
        /// <summary>
        /// The run stops when the sequence index reaches this value; zero or less, or
        /// useDifficultyAlgorithm being true, turns the limit off.
        /// </summary>
        public int terminateAfterNTrials;
    }
}
