using RALNOFEN.Parameters;

/// <summary>
/// A task stage that runs inside a game scene: its gamified properties name the scene and say
/// whether it unloads when the task finishes.
/// </summary>
public interface IGamifiedTaskStageInfo
{
    IGamifiedPropertyGroup GamifiedProperties { get; }
}
