using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ValueSource;
using UnityEngine;
using EFMat;
using TaskPattern;
using TaskCore;

namespace Ufov
{
    public class UfovTaskConfig : ITaskConfig, IEFMatHasLoggingMeta, ITaskTimingConfigSource
    {
        /// <summary>
        /// MAX is one past the last real value.
        /// </summary>
        public enum TaskOnlyType
        {
            None = 0,
            Practice = 1,
            PracticeAndRemedial = 2, // Remedial = Need help popup after # of consecutive timeouts
            Remedial = PracticeAndRemedial,
            Assessment = 3,
            MAX = 4,
        }
        // Source for pulling stimulus value data.
        public UfovDataSource dataSource;

        // Data structure that describes the selection of stimulus objects and timing controls
        public UfovDataset dataset;

        public string stimulusSetKey;

        // Whether or not to enable practice trials.
        public bool enablePractice;
        public bool enableStarPractice;
        public bool enableFacePractice;

        public bool enableRemedial;
        
        // Timing configs...
        public IValueSource fixationDuration;
        public IValueSource maskDuration;
        public IValueSource presentationDuration;
        
        public UfovSizingConfig sizingConfig;

        // Opacity of buttons...
        public double enabledButtonOpacity;
        public double disabledButtonOpacity;

        public TaskOnlyType taskOnlyType;

        /// <summary>
        /// Checked in NextTrial; once it reports IsDone, no further trial is returned.
        /// </summary>
        public IAdaptiveDifficultyAlgorithm difficultyAlgorithm;

        public IDifficultyAlgorithmAdditionalTermination difficultyAlgorithmAdditionalTermination;

        /// <summary>
        /// When null, SetupLoggers leaves the stage info and scripting context unset.
        /// </summary>
        public EFMatLoggingMeta LoggingMeta { get; set; }

        public ITaskTimingConfig TimingConfig { get; set; }
    }
}
