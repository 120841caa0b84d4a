/*
 * Holds the settings for one Back2 run. Back2Task reads the dataset's evaluator for scoring, and
 * the timing, logging and keyboard configs. The flags choose which parts run; the strings identify
 * datasets and trial sources.
 */
using JALVOTIA.Core;
using TaskPattern;

namespace Back2
{
    public class Back2TaskConfig : CoreTaskConfig
    {
        public Back2DataSource dataSource;
        /// <summary>
        /// Its Evaluator decides each trial's correctness in Back2Task.IsCorrect.
        /// </summary>
        public Back2Dataset dataset;
        public Back2StimulusSet stimulusSet;
        /// <summary>
        /// Back2Task casts this to Back2TimingConfig; any other type leaves the view and feedback
        /// timing null.
        /// </summary>
        public ITaskTimingConfig TimingConfig { get; set; }
        public ICoreTaskLoggingMeta LoggingMeta { get; set; }
        public NewGeneralTaskResponseKeyboardInputConfig KeyboardConfig { get; set; }

        public bool taskOnly = false;
        public bool enableTutorial = false;
        public bool enablePractice = false;
        public bool enableRemedial = false;
        public string fixedTrials;
        public string fixedPracticeTrials;
        public string datasetId;
        public string trialJsonFile;

        public double enabledResponseButtonOpacity;
        public double disabledResponseButtonOpacity;
    }
}
