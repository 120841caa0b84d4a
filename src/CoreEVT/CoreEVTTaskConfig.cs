/*
 * Holds one CoreEVT stage's settings as public fields and properties, with no logic of its own.
 * The builder fills dataSource and dataset; CoreEVTTask reads the rest when building each trial
 * config and response view config, and reads LoggingMeta when setting up loggers. TimingConfig and
 * LoggingMeta are the properties through which it serves as a timing and logging-meta source.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ItemSelector;
using JALVOTIA.Core;
using NewMuri;
using SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions;
using SimpleStimulusResponse.PART.StageInfoOptions.StimOptions;
using TaskPattern;

namespace CoreEVT
{
    /// <summary>
    /// Stage settings; CoreEVTTask copies them into the per-trial and response view configs. The
    /// builders set dataSource and dataset.
    /// </summary>
    public class CoreEVTTaskConfig : CoreTaskConfig, ITaskConfig, ITaskTimingConfigSource, ICoreTaskLoggingMetaSource
    {
        public CoreEVTDataSource dataSource;
        /// <summary>
        /// CoreEVTTask scores answers with this dataset's Evaluator, so it must be set before the
        /// first trial is evaluated.
        /// </summary>
        public CoreEVTDataset dataset;
        public bool taskOnly;
        public bool enableAssessment;
        public bool enablePractice;
        public bool enableRemedial;
        public bool enableNewTutorial;
        public MuriFeedbackSettings feedbackSettings;
        public bool useFeedbackContinueButton;
        /// <summary>
        /// CoreEVTTask casts this to PartLoggingMeta; any other type leaves the stage info and
        /// script context unset.
        /// </summary>
        public ICoreTaskLoggingMeta LoggingMeta { get; set; }
        /// <summary>
        /// CoreEVTTask and the builder cast this to CoreEVTTimingConfig; another type yields null
        /// timing in trial and view configs.
        /// </summary>
        public ITaskTimingConfig TimingConfig { get; set; }
        /// <summary>
        /// Doubles here, narrowed to float in the response view config; the stage editor limits
        /// them to 0 to 1.
        /// </summary>
        public double enabledResponseButtonOpacity;
        public double disabledResponseButtonOpacity;
        public IAdaptiveDifficultyAlgorithm difficultyAlgorithm;
        public GeneralTaskResponseKeyboardInputConfig KeyboardConfig { get; set; }
        public CoreEVTDatasetSourceAsset DatasetSourceAsset;
        public bool useDifficultyAlgorithm { get; set; }
        public IItemSelector itemSelector { get; set; }
        public ISimpleStimulusResponseStimulusOptions StimulusOptions { get; set; }
        public ISimpleStimulusResponseResponseOptions ResponseOptions { get; set; }
        public bool useSubmitButton;
        public string submitButtonText;
        public bool enableSkip;
        public string skipButtonKey;
        public bool enableReplay;
        public bool disableResponseDuringStim;
        /// <summary>With it the response never times out.</summary>
        public bool unlimitedResponseTime;
        public PopupScreen.IPopupScreen popupScreen;
    }
}
