/*
 * Holds the settings that DirectionTask and its views read: the dataset with its evaluator,
 * timing, the input and direction modes, and assessment info.
 */
using _Tasks._EFMat.Shared.ExclusionFactorMaterialTask.TaskRunner;
using RALNOFEN.Parameters.Algorithms;
using TaskPattern;
using RALNOFEN.Audio;
using RALNOFEN.Localization;
using DirectionTask.Input;
using Stimuli;

namespace DirectionTask
{
    public class DirectionTaskConfig : ITaskConfig, ITaskTimingConfigSource
    {
        public DirectionTaskDataset.DirectionTaskDataset Dataset { get; set; }
        /// <summary>
        /// DirectionTask casts this to DirectionTaskTimingConfig when it builds feedback and view
        /// configs, so it must be of that type.
        /// </summary>
        public ITaskTimingConfig TimingConfig { get; set; }
        public DirectionTaskBuilderConfig BuilderConfig { get; set; }
        public bool TaskOnly { get; set; }
        public bool EnableTutorial { get; set; }
        public bool EnablePractice { get; set; }
        public bool EnableRemedial { get; set; }
        public bool UseTimeOut { get; set; }
        public IBinaryOutcomeAlgorithm Algorithm { get; set; }
        
        public IStimulusDirection StimulusDirection { get; set; }
        
        public AssessmentInfo AssessmentInfo { get; set; }
        
        public bool IsImageStimulus { get; set; }
        
        /// <summary>
        /// Unless set otherwise, stimuli default to audio and responses to the up/down direction
        /// mode.
        /// </summary>
        public bool IsAudioStimulus { get; set; } = true;
        
        public InputMode InputMode { get; set; }
        
        public DirectionMode DirectionMode { get; set; } = DirectionMode.UpDown;
    }
}
