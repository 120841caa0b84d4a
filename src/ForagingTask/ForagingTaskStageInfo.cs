using System.Collections.Generic;
using System.Xml.Serialization;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using TaskPattern.Algorithm.AdaptiveScan;

namespace ForagingTask
{
    /**
     * A class for storing the data of the foraging task
     */
    [System.Serializable]
    public class ForagingWrapper
    {
        /// <summary>
        /// Holds all trials loaded from the task data.
        /// </summary>
        public ForagingTrials[] trials;
    }
    
    /**
     * A trial of the foraging task
     */
    [System.Serializable]
    public class ForagingTrials
    {
        /// <summary>
        /// One trial: the word to be recognised plus its distractors.
        /// </summary>
        public ForagingItem correctWord;
        public ForagingItem[] incorrectWords;
    }

    /**
     * An item of the foraging task
     */
    [System.Serializable]
    public class ForagingItem
    {
        public string audioId;
        public string word;

        /**
         * Get the path of the audio file
         */
        public string GetAudioPath()
        {
            // The audio path is resolved from audioId alone.
            return VoiceTaskJsonDataSet.GetAudioPath(audioId);
        }
        
        /**
         * Get the word data
         */
        public WordData GetWord()
        {
            // The word data is resolved from both audioId and word.
            return VoiceTaskJsonDataSet.GetWordSet(audioId, word);
        }
    }
    
    /**
     * StageInfo for the foraging task
     */
    [PropertyChoiceTitle("Foraging Task", "ForagingTask")]
    [BoolDisplay("ResetAlgorithmState", "Reset Algorithm State", false)]
    [BoolDisplay("SaveAlgorithmState", "Save Algorithm State", true)]
    [StringFieldDisplay("AlgorithmKey", "Algorithm Key", "")]
    [BoolDisplay("UseTimeOut", "Enable Time Out", true)]
    [StringFieldDisplay("StageLabel", "Stage Label", "Foraging Task")]
    [BoolDisplay("EnableTutorial", "EnableTutorial", true)]
    [StringFieldDisplay("DatasetId", "Dataset ID", "default")]
    [BoolDisplay("UseClues", "Use clues", false)]
    public class ForagingTaskStageInfo : Stimuli.GeneralBatteryStageInfo, IGamifiedTaskStageInfo, Stimuli.ITaskConfiguration
    {
        /// <summary>
        /// Each DisplayInputField key must match a BoolDisplay or StringFieldDisplay key on the
        /// class, which supplies the label and default. Here that is true.
        /// </summary>
        [DisplayInputField("EnableTutorial")]
        public bool EnableTutorial { get; set; }
        
        /// <summary>
        /// Task data is edited inline as a group under "Task Data".
        /// </summary>
        [DisplayPropertyGroupInline(propertyGroupTitle:"Task Data", propertyName: "TaskDataUrl")]
        public ForagingTaskJsonFile TaskDataJson { get; set; }
        
        /// <summary>
        /// The default key from the class attribute is "default".
        /// </summary>
        [DisplayInputField("DatasetId")]
        public string DatasetId { get; set; }
        
        /// If true, reset our algorithm state (i.e. ignore the previously saved state)
        [DisplayInputField("ResetAlgorithmState")]
        public bool ResetAlgorithmState { get; set; }
        /// if true, save our algorithm state (to also use in later sessions)
        [DisplayInputField("SaveAlgorithmState")]
        public bool SaveAlgorithmState { get; set; }
        // Algorithm Key is a combination of the feeling state, used as prefix
        [DisplayInputField("AlgorithmKey")]
        public string AlgorithmKey { get; set; }
        // Each algorithm has its own key within the set of keys.
        [DisplayInputFieldKey("AlgorithmKeyKey")]
        public string AlgorithmKeyKey { get; set; }
       
        // The algorithm controling the visibility of the stimulus
        [AppendSelection(typeof(AdaptiveScanAlgorithmGtp))]
        public IBinaryOutcomeAlgorithm Algorithm { get; set; }
        
        // Control the time interval between trials
        [AppendSelection(typeof(FixedInterTrialTime), typeof(ControlledInterTrialTime))]
        public IInterTrialsTimeMS TrialIntervalMs { get; set; }
        
        // Should the trial time out? 
        [DisplayInputField("UseTimeOut")]
        public bool UseTimeOut { get; set; }

        // Control the time out time for the trial
        [AppendSelection( typeof(FixedTimeOutTimeMS), typeof(ControlledTimeOutTimeTimeMS))]
        public ITimeOutTimeMS TimeOutTime { get; set; }
        
        // Control the general properties of the gamification by providing score's coundowns etc... required to tweak the high score of the game
        [PropertyGroupTitle(propertyGroupTitle: "Gamification", propertyName: "Gamification")]
        [AppendSelection(typeof(ForagingGamifiedPropertyGroup), typeof(ForagingGamified3D))]
        public IGamifiedPropertyGroup GamifiedProperties { get; set; }
        
        
        // Desired visibility of our response 1 
        [PropertyGroupTitle( propertyGroupTitle: "Response1", propertyName: "")]
        [AppendSelection(typeof(Stimuli.StimulusCollection))]
        public Stimuli.StimulusCollection Response1 { get; set; }
        
        // Desired visibility of our response 2 
        [PropertyGroupTitle( propertyGroupTitle: "Response2", propertyName: "")]
        [AppendSelection(typeof(Stimuli.StimulusCollection))]
        public Stimuli.StimulusCollection Response2 { get; set; }
        
        // Noise parameters that can appear anywhere at different times
        [PropertyGroupTitle( propertyGroupTitle: "Noise", propertyName: "")]
        [AppendSelection(typeof(Stimuli.StimulusCollection))]
        public Stimuli.StimulusCollection Noise { get; set; }
        
        // Filter to apply to the stims
        [PropertyGroupTitle( propertyGroupTitle: "Stimuli filter", propertyName: "")]
        [AppendSelection(typeof(ForagingFilterVolume))]
        public ForagingFilter FilterStimuli { get; set; } 
        
        // Filter to apply to the noise
        [PropertyGroupTitle( propertyGroupTitle: "Noise filter", propertyName: "")]
        [AppendSelection(typeof(ForagingFilterVolume))]
        public ForagingFilter FilterNoise { get; set; } 
        
        // Whether Clue Sign will show or not.
        [DisplayInputField("UseClues")]
        public bool UseClues { get; set; }

        #region ITaskConfiguration implementation

        /// <summary>
        /// An explicit interface implementation, reachable only through ITaskConfiguration.
        /// </summary>
        Stimuli.TaskType Stimuli.ITaskConfiguration.GetTaskType()
        {
            return Stimuli.TaskType.ForagingTask;
        }

        /// <summary>
        /// Returns whichever Algorithm was selected, or null if none was selected.
        /// </summary>
        IAlgorithm Stimuli.ITaskConfiguration.GetAlgorithm()
        {
            return Algorithm;
        }

        #endregion
        
        /// <summary>
        /// The display text and display name both show the configured StageLabel.
        /// </summary>
        public override string DisplayText => StageLabel;
        
        public override string DisplayName => StageLabel;

        /// <summary>
        /// This stage performs no state-variable rectification.
        /// </summary>
        public override void UpdateStateVarRectifier(InputRectificationContainer a)
        {
            return;
        }

        public override string DisplayStageTypeText => "Foraging Task";

        /// <summary>
        /// The stage is listed under both the BKB and AudioAssessment modules.
        /// </summary>
        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            moduleTypes.Add(ModuleType.BKB);
            moduleTypes.Add(ModuleType.AudioAssessment);
        }

        public override bool IsVSyncRequired()
        {
            return true;
        }
    }
}
