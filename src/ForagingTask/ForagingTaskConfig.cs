/*
 * Holds the settings of one foraging task: dataset, timing, builder settings, tutorial switch,
 * outcome algorithm, assessment info and dataset source. ForagingTask scores selections with
 * Dataset.Evaluator and casts TimingConfig to ForagingTaskTimingConfig, so TimingConfig must be of
 * that type.
 */
using JALVOTIA;
using RALNOFEN.Extensions;
using RALNOFEN.Parameters.Algorithms;
using RALNOFEN.Parameters.Dataset;
using Tobii.Gaming;
using LightJson;
using NewMuri;
using Stimuli.Loops;
using Stimuli.Noises;
using TaskPattern;
using AssessmentInfo = Stimuli.AssessmentInfo;

namespace ForagingTask
{
    public class ForagingTaskConfig : ITaskConfig, ITaskTimingConfigSource
    {
        public ForagingTaskDataset Dataset { get; set; }
        public ITaskTimingConfig TimingConfig { get; set; }
        public ForagingTaskBuilderConfig BuilderConfig { get; set; }
        public bool EnableTutorial { get; set; }
        public IBinaryOutcomeAlgorithm Algorithm { get; set; }
        public AssessmentInfo AssessmentInfo { get; set; }
        public string DatasetId { get; set; }
        public DatasetSourceAssetSet DatasetSourceAssetSet { get; set; }
        public JsonValue DatasetSourceJsonOverride { get; set; }

        /// <summary>
        /// Returns the Algorithm property as it is, including null.
        /// </summary>
        public IBinaryOutcomeAlgorithm GetAlgorithm()
        {
            return Algorithm;
        }
    }
}
