using DorbeDex;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// A CoreNBack stage played as the Garrerix n-back game: the CoreNBack settings, and the game's
    /// properties, which name its scene.
    /// </summary>
    [PropertyChoiceTitle("RecollectNBackGamified Task", "RecollectNBackGamifiedTask")]
    [StringFieldDisplay("StageLabel", "Stage Label", "RecollectNBackGamified Task")]
    public class RecollectNBackGamifiedTaskStageInfo : CoreNBackTaskStageInfo, IGamifiedTaskStageInfo
    {
        public override string DisplayStageTypeText => "RecollectNBackGamified Task";

        [AppendSelection(typeof(RecollectNBackGamifiedPropertyGroup))]
        public IGamifiedPropertyGroup GamifiedProperties { get; set; }
    }
}
