/*
 * Configures a BKB sentence stage: it carries one binary-outcome algorithm, exposes it through
 * both the sentence-task and task-configuration interfaces, and declares which modules the stage
 * needs before it can run.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using TaskPattern.Algorithm.AdaptiveScan;

namespace Stimuli.BKBSentences
{
    /// <summary>
    /// Defines a BKB task stage, which is a subclass of VoiceTaskStageInfo.
    /// Specifies the algorithm and the required modules for the stage.
    /// </summary>
    [PropertyChoiceTitle("BKB", "")]
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "BKB Task")]
    public class BKBTaskStageInfo : VoiceTaskStageInfo, ITaskConfiguration, ISentenceTaskParameters
    {
        [AppendSelection(typeof(AdaptiveScanAlgorithmGtp))]
        public IBinaryOutcomeAlgorithm Algorithm { get; set; }
        
        TaskType ITaskConfiguration.GetTaskType()
        {
            return TaskType.BKBTask;
        }
        
        public override string DisplayStageTypeText => "BKB Task";
        public override string DisplayText => StageLabel;
        
        /// <summary>
        /// Both GetAlgorithm implementations return the same Algorithm object, so the sentence task
        /// and the generic configuration share one algorithm state.
        /// </summary>
        IBinaryOutcomeAlgorithm ISentenceTaskParameters.GetAlgorithm()
        {
            return Algorithm;
        }
        
        IAlgorithm ITaskConfiguration.GetAlgorithm()
        {
            return Algorithm;
        }
        
        public override void UpdateStateVarRectifier(InputRectificationContainer changeVariables)
        {
            
        }
    
        /// <summary>
        /// Adds BKB and AudioAssessment to the caller's collection without checking for duplicates;
        /// any deduplication depends on the collection passed in.
        /// </summary>
        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            moduleTypes.Add(ModuleType.BKB);
            moduleTypes.Add(ModuleType.AudioAssessment);
        }
    }
}
