/*
 * Holds the settings a Corsi task run reads: logging metadata, a timing config, feature flags,
 * dataset and stimulus references, presentation durations and task runner options. EFMatCorsiTask
 * copies cueTime, betweenCueTime, the slide durations, the flip flags and canSelectDuplicate into
 * its views. Its pretrial delay comes from TimingConfig's itiDelay, not from iTIDelay in this
 * class.
 */
using UnityEngine;
using RALNOFEN.SequenceType;
using Algorithm.AdaptiveDifficultyAlgorithm;
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiTaskConfig : ITaskConfig, ITaskTimingConfigSource, EFMat.IEFMatHasLoggingMeta
    {
        // Logging
        public EFMat.EFMatLoggingMeta LoggingMeta { get; set; }

        // Timing Properties
        public ITaskTimingConfig TimingConfig { get; set; }
        
        // Other Configurations
        public bool enableTutorial = true; // 1 =Tutorial 0 = NoTutorial
        public bool enablePractice = true; // 1 = Practice 0 = NoPractice
        public bool enableRemedial = true; // 1 = Remedial 0 = None
        public bool enableNewTutorial = false; // 1 = New Linear Tutorial
        public bool flipStimHorizontal = false;
        public bool flipStimVertical = false;
        public string fixedPracticeTrials;
        public string fixedRemedialTrials;

        // References
        public EFMatCorsiDataSource dataSource;
        /// <summary>
        /// EFMatCorsiTask takes the target sequence and the correctness rule from this dataset's
        /// Evaluator, so the dataset must be set before any trial is evaluated.
        /// </summary>
        public EFMatCorsiDataset dataset;

        public EFMatCorsiStimulusSet stimulusSet;
        public float cueTime = 1;
        public float betweenCueTime = 0.5f;
        public float slideUpDuration = 0.33f;
        public float slideDownDuration = 0.33f;
        /// <summary>
        /// When true, the task becomes the stimulus view's sequence delegate and logs under the
        /// Complex names.
        /// </summary>
        public bool isComplex;
        public bool canSelectDuplicate;
        public bool showComplexPercentage = true;
        public EFMatCorsiDatasetItem.StimType stimType;
        public IAdaptiveDifficultyAlgorithm difficultyAlgorithm;
        public ISequencesType sequencesType;
        public int numTrials = 5;
        public float waitAboveTime = 1f;
        public float iTIDelay = 1f;
        public float selectionTime = 10f;
        public float betweenCueDelay = .5f;
        public float distractorTimeLimit = 5f;
        public float defaultInstructionsTime = 5;
        public float longInstructionsBonusTime = 5;

        #region Task Runner Properties

        public bool usingDragMode;
        public bool usingRemedial;
        public int practiceErrorsForRemedial;
        public TaskOnlyType taskOnlyType;

        #endregion

        public enum TaskOnlyType
        {
            None,
            Practice,
            PracticeAndRemedial,
            Assessment,
            MAX
        }
    }

}
