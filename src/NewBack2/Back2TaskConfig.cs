/*
 * Settings for the Back2 task: data source, dataset and stimulus set, stage-override flags and
 * fixed-trial strings, feedback and button opacity settings, stimulus placement, plus timing,
 * keyboard and logging-meta objects. Back2Task copies these into the per-trial configs.
 */
using Newtonsoft.Json;
using TaskPattern;
using JALVOTIA.Core;
using MoreMountains.Feedbacks;
using NewMuri;

namespace NewBack2
{
    public class Back2TaskConfig : CoreTaskConfig, ITaskConfig, ITaskTimingConfigSource, ICoreTaskLoggingMetaSource
    {
        public Back2DataSource dataSource;
        public Back2Dataset dataset;
        public Back2StimulusSet stimulusSet;

        // battery stage info overrides
        public bool taskOnly;
        public bool enableAssessment;
        public bool enableTutorial;
        public bool enablePractice;
        public bool enableRemedial;
        public bool enableNewTutorial;
        public string fixedTrials;
        public string fixedPracticeTrials;
        public string datasetId;
        public string trialJsonFile;
        public MuriFeedbackSettings feedbackSettings;
        /// <summary>
        /// Doubles converted to float when handed to the response view.
        /// </summary>
        public double enabledResponseButtonOpacity;
        public double disabledResponseButtonOpacity;

        /// <summary>
        /// Added to the stimulus y position on its first presentation only.
        /// </summary>
        public int stimulusVerticalOffset;
        public double stimulusScale;

        public ICoreTaskLoggingMeta LoggingMeta { get; set; }
        public ITaskTimingConfig TimingConfig { get; set; }
        public GeneralTaskResponseKeyboardInputConfig KeyboardConfig { get; set; }
    }
}
