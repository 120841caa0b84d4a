/*
 * Holds the settings a voice task runs with: the dataset whose evaluator decides correctness, the
 * timing and builder configs, the outcome algorithm and the assessment info. It also holds layout
 * values that VoiceTask copies into each response view config.
 */
using System.Linq;
using RALNOFEN.Audio;
using RALNOFEN.Parameters.Algorithms;
using RALNOFEN.Parameters.Assessment;
using RALNOFEN.Parameters.Trials;
using RALNOFEN.Utility;
using LightJson;
using Stimuli;
using TaskPattern;
using TaskPattern.AlgorithmContract;
using TaskPattern.ScriptableObjects;
using VBTools.Datasets;

namespace VoiceTask
{
    public class VoiceTaskConfig : ITaskConfig, ITaskTimingConfigSource

    {
        public VoiceTaskDataset Dataset { get; set; }

        public ITaskTimingConfig TimingConfig { get; set; }

        public VoiceTaskBuilderConfig BuilderConfig { get; set; }

        public bool EnableTutorial { get; set; }

        public bool UseTimeOut { get; set; }

        public JsonValue TrialBlockJsonOverride { get; set; }

        public IBinaryOutcomeAlgorithm Algorithm { get; set; }

        public AssessmentInfo AssessmentInfo { get; set;}


        /// <summary>
        /// Returns whatever was assigned to the Algorithm property.
        /// </summary>
        public IBinaryOutcomeAlgorithm GetAlgorithm()
        {
            return Algorithm;
        }

        /// <summary>
        /// layout, itemRotation, startRotation, circleOffset and sizeOffset are passed unchanged
        /// into every VoiceTaskResponseViewConfig that VoiceTask builds.
        /// </summary>
        public Stimuli.BKBSentences.Layout layout;

        public float startRotation; // Start rotation in degrees
        public float circleOffset; // Offset distance from the circle


        public float sizeOffset;

        public float itemRotation; 

        public IMaxSet maxNumberOfResponseSet;

        public IMaxAnswer maxNumberOfAnswer;

    }
}
