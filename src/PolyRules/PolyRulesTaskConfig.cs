/*
 * Holds the settings for one task run: the dataset and its sources, timing, trial generation, swap
 * spacing and animation, scoring alpha, termination rules, input method and session timing.
 */
using TaskPattern;
using NewMuri;
using JALVOTIA;
using LightJson;
using CoreSessionTimer;
using PolyRulesGoNoGo.Shared;

namespace PolyRules
{
    public class PolyRulesTaskConfig : ITaskConfig, ITaskTimingConfigSource
    {
        public PolyRulesTaskDataset Dataset { get; set; }
        public ITaskTimingConfig TimingConfig { get; set; }
        public PolyRulesTaskBuilderConfig BuilderConfig { get; set; }
        public string DatasetId { get; set; }
        public DatasetSourceAssetSet DatasetSourceAssetSet { get; set; }
        public JsonValue DatasetSourceJsonOverride { get; set; }
        
        public ITrialGenerationProperties TrialGenerationProps { get; set; }
        
        /// <summary>
        /// These are the lower and upper bounds on the number of trials between answer swaps.
        /// </summary>
        public int MinTrialsBetweenSwaps;
        public int MaxTrialsBetweenSwaps;

        /// <summary>
        /// Both values are cast to float for the response view. The radius scales the swap arc's
        /// height relative to the horizontal gap between the answers.
        /// </summary>
        public double SwapCurveRadius;
        public double SwapDuration;
        
        /// <summary>
        /// This is the exponent applied to accuracy when computing the 0–4 accuracy score.
        /// </summary>
        public double AccuracyScoringAlpha;
        
        public PolyRulesGoNoGo.Shared.ITerminationRules TerminationRules { get; set; }
        public PolyRulesInputMethod InputMethod { get; set; }

        public ISessionTimedTaskProperties SessionTimedTaskProperties { get; set; }
        public bool ShowSessionDebugInfo { get; set; }
        
        public bool UseTutorial;
    }
}
