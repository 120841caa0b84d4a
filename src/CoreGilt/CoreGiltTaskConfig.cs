using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ItemSelector;
using JALVOTIA.Core;
using NewMuri;
using SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions;
using SimpleStimulusResponse.PART.StageInfoOptions.StimOptions;
using TaskPattern;
using TMPro;

namespace CoreGilt {
    /// <summary>
    /// Stage settings; CoreGiltTask copies them into the per-trial and view configs. The builders
    /// set dataSource and dataset.
    /// </summary>
    public class CoreGiltTaskConfig : CoreTaskConfig, ITaskConfig, ITaskTimingConfigSource, ICoreTaskLoggingMetaSource {
        /// <summary>
        /// The fonts of the answer buttons, in the order of the response view's fontAssets.
        /// </summary>
        public enum CoreGiltFonts {
            OpenSans,
            Ariel
        }

        public CoreGiltDataSource dataSource;
        public CoreGiltDataset dataset;
        public bool taskOnly;
        public bool enableAssessment;
        public bool enablePractice;
        public bool enableRemedial;
        public bool enableNewTutorial;
        public MuriFeedbackSettings feedbackSettings;
        public bool useFeedbackContinueButton;
        public ICoreTaskLoggingMeta LoggingMeta { get; set; }
        public ITaskTimingConfig TimingConfig { get; set; }
        public double enabledResponseButtonOpacity;
        public double disabledResponseButtonOpacity;
        public IAdaptiveDifficultyAlgorithm difficultyAlgorithm;
        public GeneralTaskResponseKeyboardInputConfig KeyboardConfig { get; set; }
        public CoreGiltDatasetSourceAsset DatasetSourceAsset;
        public bool useDifficultyAlgorithm { get; set; }
        public IItemSelector itemSelector { get; set; }
        public ISimpleStimulusResponseStimulusOptions StimulusOptions { get; set; }
        public ISimpleStimulusResponseResponseOptions ResponseOptions { get; set; }
        public bool useSubmitButton;
        public string submitButtonText;
        public bool enableSkip;
        public string skipButtonKey;
        /// <summary>A uniform scale of the answer buttons' container.</summary>
        public float responseButtonSize = 1f;
        public int fontSize;
        public CoreGiltFonts fontName;
        public FontStyles fontStyle;
    }

    /// <summary>
    /// Times are in seconds. The stimulus shows for stimDisplayTime (to the answer when the
    /// duration is not fixed, without end when unlimited); the answer is awaited up to
    /// responseTimeOutTime unless unlimited. A feedbackDuration of 0.00001 or less shows no timed
    /// feedback.
    /// </summary>
    public class CoreGiltTimingConfig : GeneralTaskTimingConfig {
        public float itiDuration = 1.0f;
        public float stimDisplayTime = 2.0f;
        public float responseTimeOutTime = 8.0f;
        public float feedbackDuration = 0.5f;
        public bool fixedStimDuration;
        public bool unlimitedStimDuration;
        public bool unlimitedResponseDuration;
    }
}
