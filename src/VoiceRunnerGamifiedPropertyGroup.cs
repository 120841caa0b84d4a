/*
 * Voice variant of the runner property group that only changes which game scene is loaded.
 */
using RALNOFEN.Parameters;

[PropertyChoiceTitle("Voice Runner", "Runner")]
public class VoiceRunnerGamifiedPropertyGroup : RunnerGamifiedPropertyGroup
{
    public override string GameSceneName => "GamifiedRunnerTaskSceneVoice";
}
