/*
 * Holds every setting of a GoNoGo task as settable properties: the dataset and its source, the
 * adaptive difficulty algorithms with their serialized states and difficulty lists, navigation
 * timing ranges, input and layout choices, termination rules, session timing, practice and
 * feedback settings, and the difficulty class used for scoring. It has no logic of its own.
 * GoNoGoTask reads the termination rules, session properties, algorithm IsDone flags and display
 * settings from it, and GoNoGoTaskOutput receives DifficultyForScoring.
 */
using System.Collections.Generic;
using Algorithm.AdaptiveDifficultyAlgorithm;
using RALNOFEN.Parameters.Algorithms;
using CoreSessionTimer;
using LightJson;
using NewMuri;
using JALVOTIA;
using PolyRulesGoNoGo.Shared;
using Stimuli;
using TaskPattern;

namespace GoNoGo
{
    public class GoNoGoTaskConfig : ITaskConfig
    {
        #region field_properties
        public GoNoGoTaskDataset Dataset { get; set; }
        public GoNoGoTaskBuilderConfig BuilderConfig { get; set; }
        public string DatasetId { get; set; }

        public ITaskParameters TaskParameters { get; set; }

        public DatasetSourceAssetSet DatasetSourceAssetSet { get; set; }
        
        public JsonValue DatasetSourceJsonOverride { get; set; }


        public IBinaryOutcomeAlgorithm Algorithm { get; set; }
        public Algorithm.ItemSelector.IItemSelector ItemSelector { get; set; }
        
        /// <summary>
        /// GoNoGoTask ends the task when any of the first five of these reports IsDone;
        /// ResponseWindowAlgorithm is not polled there.
        /// </summary>
        public IAdaptiveDifficultyAlgorithm NumLanesAlgorithm { get; set; }
        public IAdaptiveDifficultyAlgorithm NumDirsAlgorithm { get; set; }
        /// <summary>
        /// These two use the interface with a maximum difficulty, unlike the other four.
        /// </summary>
        public IAdaptiveDifficultyAlgorithmWithMaxDifficulty NavResponseDurationAlgorithm { get; set; }
        public IAdaptiveDifficultyAlgorithmWithMaxDifficulty NavIntervalAlgorithm { get; set; }
        public IAdaptiveDifficultyAlgorithm DiscriminabilityDifficultyAlgorithm { get; set; }
        public IAdaptiveDifficultyAlgorithm ResponseWindowAlgorithm { get; set; }
        
        
        public JsonValue SerializedNumLanesAlgorithmState { get; set; }
        public JsonValue SerializedNumDirsAlgorithmState { get; set; }
        public JsonValue SerializedNavResponseDurationAlgorithmState { get; set; }
        public JsonValue SerializedNavIntervalAlgorithmState { get; set; }
        public JsonValue SerializedDiscriminabilityDifficultyAlgorithmState { get; set; }
        public JsonValue ResponseWindowAlgorithmState { get; set; }

        public List<int> NumLanesDifficulties { get; set; }
        public List<int> NumDirsDifficulties { get; set; }
        /// <summary>
        /// Whether or not to artificially have a range rather than strictly have the number of directions denoted by the algorithm.
        /// E.g., if true, selecting the number of directions to be 3 would result in a number of directions between 3 and some maximum.
        /// If false, the number of directions will be strictly 3.
        /// </summary>
        public bool RandomizeNumDirs { get; set; }
        /// <summary>
        /// The min range from which the number of directions can be chosen from for each difficulty.
        /// </summary>
        public List<int> NumDirsDifficultiesMin { get; set; }
        public float MinNavResponseDuration { get; set; }
        public float MaxNavResponseDuration { get; set; }
        public float MinNavInterval { get; set; }
        public float MaxNavInterval { get; set; }
        public DiscriminabilityDifficultyConfig DiscriminabilityDifficultyConfig { get; set; }
        public float FirstNavTimeOffset { get; set; } = 0;
        public bool AllowOppositeNavDirections { get; set; }
        
        public bool AllowMultipleUpDown { get; set; }

        /// <summary>
        /// Passed to both the stimulus and the response view configs on every trial.
        /// </summary>
        public bool ShowPerStimuliTimerBar { get; set; }
        public bool HideNavButtons { get; set; }
        public NavButtonLayout NavButtonLayout { get; set; }
        public NavInputMethod NavInputMethod { get; set; }
        
        /// <summary>
        /// Collectible rules are tested against collectible counts and nav rules against nav
        /// counts. GoNoGoTaskView builds the HUD from the trial count, timer and accuracy settings
        /// of the first and the error count settings of the second.
        /// </summary>
        public ITerminationRules TerminationRulesCollectible { get; set; }
        public ITerminationRules TerminationRulesNav { get; set; }
        public GoNoGoButtonLayout GoNoGoButtonLayout { get; set; }

        // Session time
        public ISessionTimedTaskProperties SessionTimedTaskProperties { get; set; }

        public bool ShowSessionDebugInfo { get; set; }
        public bool EnablePractice { get; set; }
        public bool EnableRemedial { get; set; }
        public int PracticeErrorsForRemedial { get; set; }
        
        /// <summary>
        /// A public field, unlike the properties around it.
        /// </summary>
        public bool UseTutorial;
        
        // Feedback settings    
        public double FeedbackDuration { get; set; }
        /// <summary>
        /// FeedbackDuration and FeedbackSettings go unchanged into each response view config.
        /// </summary>
        public MuriFeedbackSettings FeedbackSettings { get; set; }
        
        /// <summary>
        /// Selects which nav-error table CalculateCrashScore uses; Easy always gives 1.5.
        /// </summary>
        public GoNoGoDifficultyClass DifficultyForScoring { get; set; }
        #endregion
    }
}
