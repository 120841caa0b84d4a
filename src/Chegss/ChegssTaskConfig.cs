/*
 * Settings for one run of the task, filled in from outside and read by ChegssTask and its views.
 * The task uses the dataset's evaluator for scoring, useDifficultyAlgorithm and
 * difficultyAlgorithm for adaptation and noise volume, and terminateAfterNTrials to cap the
 * length. The button, feedback and skip fields go into the response view config.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ItemSelector;
using Algorithm.ValueSource;
using NewMuri;
using JALVOTIA.Core;
using SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions;
using SimpleStimulusResponse.PART.StageInfoOptions.StimOptions;
using TaskPattern;

namespace Chegss {
    public class ChegssTaskConfig: CoreTaskConfig, ITaskConfig, ITaskTimingConfigSource, ICoreTaskLoggingMetaSource {
        public ChegssDataSource dataSource;
        public ChegssDataset dataset;
        public bool taskOnly;
        public bool enableAssessment;
        public bool enablePractice;
        public bool enableRemedial;
        public bool enableNewTutorial;
        public MuriFeedbackSettings feedbackSettings;
        public bool useFeedbackContinueButton;
        public double enabledResponseButtonOpacity;
        public double disabledResponseButtonOpacity;
        
        /// <summary>
        /// Read only when useDifficultyAlgorithm is true; a ChegssStandardAlgorithm here also
        /// drives the noise volume.
        /// </summary>
        public IAdaptiveDifficultyAlgorithm difficultyAlgorithm;
        
        public ChegssDatasetSourceAsset DatasetSourceAsset;
        
        public bool useSubmitButton;
        public string submitButtonText;

        public bool enableSkip;

        public string skipButtonKey;

        /// <summary>
        /// Ends the task at this trial index when it is positive and the difficulty algorithm is
        /// off.
        /// </summary>
        public int terminateAfterNTrials;

        public ICoreTaskLoggingMeta LoggingMeta { get; set; }
        public ITaskTimingConfig TimingConfig { get; set; }
        public GeneralTaskResponseKeyboardInputConfig KeyboardConfig { get; set; }
        public bool useDifficultyAlgorithm { get; set; }
        public IItemSelector itemSelector { get; set; }
        public ISimpleStimulusResponseStimulusOptions StimulusOptions { get; set; }
        public ISimpleStimulusResponseResponseOptions ResponseOptions { get; set; }
        public float MasterVolume { get; set; }
        /// <summary>
        /// Noise volume used when the standard difficulty algorithm does not set it.
        /// </summary>
        public float noiseVolume { get; set; }
    }
}
