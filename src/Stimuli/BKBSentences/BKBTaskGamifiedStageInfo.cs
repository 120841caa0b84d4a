using RALNOFEN.Parameters;

namespace Stimuli.BKBSentences
{
    /// <summary>
    /// Defines a BKB gamified task stage, which is a subclass of BKBTaskStageInfo and also adds
    /// the gamification properties.
    /// </summary>
    [PropertyChoiceTitle("BKB Gamified Task", "BKBGamifiedTask")]
    [PropertyChoiceInfo("BKB Gamified Task")]
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "BKB Gamified Task")]
    public class BKBTaskGamifiedStageInfo : BKBTaskStageInfo, IGamifiedTaskStageInfo, ITaskConfiguration
    {
        [PropertyGroupTitle("Gamification", "Gamification")]
        [AppendSelection(typeof(VoiceRunnerGamifiedPropertyGroup))]
        public IGamifiedPropertyGroup GamifiedProperties { get; set; }
        
        /// <summary>
        /// This re-implements ITaskConfiguration.GetTaskType, so the gamified stage reports
        /// GamifiedBKBTask instead of BKBTask while still using the inherited GetAlgorithm.
        /// </summary>
        TaskType ITaskConfiguration.GetTaskType()
        {
            return TaskType.GamifiedBKBTask;
        }
        
        /// <summary>
        /// The gamified stage always requires VSync.
        /// </summary>
        public override bool IsVSyncRequired()
        {
            return true;
        }
    }
}
