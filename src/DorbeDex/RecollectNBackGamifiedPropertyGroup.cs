using RALNOFEN.Parameters;

namespace DorbeDex
{
    /// <summary>The n-back game's scene, and whether it unloads when the task is done.</summary>
    [PropertyChoiceTitle("RecollectNBack Game", "RecollectNBackGame", ChoiceRenderingModifier.Normal)]
    [BoolDisplay("UnloadGameSceneOnFinish", "Unload game scene when done", true)]
    public class RecollectNBackGamifiedPropertyGroup : CommonGamifiedPropertyGroup
    {
        public override string GameSceneName => "RecollectNBackGameScene";

        [DisplayInputField("UnloadGameSceneOnFinish")] public override bool UnloadGameSceneOnFinish { get; set; }
    }
}
