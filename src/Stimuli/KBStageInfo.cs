/*
 * Configures a battery stage with editor-bound inputs for a stage label, trials per round, number
 * of rounds, pass and fail thresholds, and a downloadable questions JSON file. The inherited stage
 * label supplies both the display text and the display name.
 */
using RALNOFEN.Parameters;
using System.Collections.Generic;

namespace Stimuli
{
    [PropertyChoiceTitle("Knowledge Builders Task", "KB Task")]
    [PropertyChoiceInfo("The Knowledge Builders Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "KB Task")]
    [IntFieldDisplay("Trials", "Trials per Round", 10, 1, 10)]
    [IntFieldDisplay("Rounds", "Num of Rounds", 15, 1, 15)]
    [DoubleFieldDisplay("PassThreshold", "Pass % Threshold", .8, 0, 1)]
    [DoubleFieldDisplay("FailThreshold", "Fail % Threshold", .5, 0, 1)]
    public class KBStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
        public override string DisplayStageTypeText => "KB Task";
        [DisplayInputField("Trials")] public int Trials { get; set; }
        [DisplayInputField("Rounds")] public int Rounds { get; set; }
        [DisplayInputField("PassThreshold")] public double PassThreshold { get; set; }
        [DisplayInputField("FailThreshold")] public double FailThreshold { get; set; }
        [DisplayPropertyGroupInline("QuestionsJsonURL", "Questions Json")]
        public DownloadableQuestionsJsonFile QuestionsJson { get; set; }


        /// <summary>
        /// Adds to the caller's collection instead of replacing it, so several stages can
        /// contribute to one shared set of module types.
        /// </summary>
        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            moduleTypes.Add(ModuleType.KnowledgeBuilder);
        }
    }
}
