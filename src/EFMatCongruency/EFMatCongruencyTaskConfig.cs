/*
 * Settings for one congruency task run: the data source, dataset and stimulus set, round counts
 * for practice, training and mixed phases, remedial thresholds, panel offsets, jitter and
 * per-phase switches. It meets the logging-meta and timing-config-source interfaces through its
 * two properties. The task reads TimingConfig for the inter-trial wait and the view configs, and
 * cueTime for the stimulus view.
 */
using RALNOFEN.Scripting;
using DefaultParams = RALNOFEN.Settings.Parameters;
using SequenceGeneratorAlgorithm;
using TaskPattern;
using UnityEngine;

namespace EFMatCongruency
{
    ////////////////////////////////////////////////////////////////////////
    // MARK: TASK CONFIG
    ///
    public class EFMatCongruencyTaskConfig : ITaskConfig, EFMat.IEFMatHasLoggingMeta, ITaskTimingConfigSource
    {
        #region Static
        // Settings
        public bool taskOnly = false;
        public EFMatCongruencyDataSource dataSource;
        public EFMatCongruencyDataset dataset;
        public EFMat.EFMatCongruencyStimulusSet stimulusSet;
        public double preTaskTime;
        public int mixedAssessmentSets;
        public int colorAssessmentSets;
        public int shapeAssessmentSets;
        public bool showEndingScore;
        public string showEndingScoreKey;
        public int numPracticeRoundsEachSide;
        public int numPracticeMinCorrect;
        public int numTrainingRoundsEachSide;
        public int numMixedPracticeLeftTargetRounds;
        public int numMixedPracticeRightTargetRounds;
        public int numMixedPracticeLeftNonTargetRounds;
        public int numMixedPracticeRightNonTargetRounds;
        public int numMixedPracticeMinCorrect;
        public int numMixedLeftTargetRounds;
        public int numMixedRightTargetRounds;
        public int numMixedLeftNonTargetRounds;
        public int numMixedRightNonTargetRounds;
        public EFMatCongruencyDatasetItem.StimType stimType;
        public ISequenceGeneratorAlgorithm algorithm;
        /// <summary>
        /// Defaults to None, the full run; the taskOnly flag above is separate and is not derived
        /// from this value.
        /// </summary>
        public TaskOnlyType taskOnlyType = TaskOnlyType.None;
        public int practiceErrorsForRemedial;
        public int mixedPracticeErrorsForRemedial;
        public bool usingRemedial = false;
        public float panelScale;
        public float offsetAX;
        public float offsetAY;
        public float offsetBX;
        public float offsetBY;

        /// <summary>
        /// Phase modes come in triples (practice, practice plus remedial, assessment) for the
        /// general, target and non-target runs, so MAX is 10, and Full, an alias of None, is 0.
        /// </summary>
        public enum TaskOnlyType
        {
            None = 0,
            Practice,
            PracticeAndRemedial,
            Assessment,

            TargetPractice,
            TargetPracticeAndRemedial,
            TargetAssessment,

            NonTargetPractice,
            NonTargetPracticeAndRemedial,
            NonTargetAssessment,

            MAX,

            // The flanker task's name for None: the full run, no single-phase mode.
            Full = None,
        }
        #endregion
        #region ITaskConfig
        public EFMat.EFMatLoggingMeta LoggingMeta { get; set; }
        #endregion
        #region ITaskTimingConfigSource
        /// <summary>
        /// Read by the task as an EFMatCongruencyTimingConfig; when it is null, the inter-trial
        /// wait falls back to 0.5 s.
        /// </summary>
        public ITaskTimingConfig TimingConfig { get; set; }
        #endregion

        /// <summary>
        /// Per-phase switches, every one of which defaults to true.
        /// </summary>
        public bool enableTargetTutorial = true;
        public bool enableTargetPractice = true;
        public bool enableTargetRemedial = true;
        public bool enableTargetAssessment = true;
        public bool enableNonTargetTutorial = true;
        public bool enableNonTargetPractice = true;
        public bool enableNonTargetRemedial = true;
        public bool enableNonTargetAssessment = true;
        public bool enableMixedTutorial = true;
        public bool enableMixedPractice = true;
        public bool enableMixedRemedial = true;
        public bool enableTutorial = true;
        public bool enablePractice = true;
        public bool enableRemedial = true;
        /// <summary>
        /// Copied into each trial's stimulus view config by the task's NextStimulusViewConfig.
        /// </summary>
        public float cueTime = 0.5f;
        public int practiceRoundsPerStim = 1;
        /// <summary>
        /// Default rounds per stimulus: 1 for practice and 16 for assessment.
        /// </summary>
        public int assessmentRoundsPerStim = 16;
        public bool usingJitter = true;
        /// <summary>
        /// The jitter settings are doubles; jitterAmount defaults to 0.4 and both bounds default to
        /// 1.
        /// </summary>
        public double jitterAmount = 0.4;
        public double jitterVerticalBound = 1f;
        public double jitterHorizontalBound = 1f;
        public double stimSize = 1f;
        /// <summary>
        /// 0.17f is a float literal widened to double, so the stored value is the float's nearest
        /// value, about 0.1700000018, not the double 0.17.
        /// </summary>
        public double stimSeparation = 0.17f;
        public bool skipEndScreen = true;
    }
}
