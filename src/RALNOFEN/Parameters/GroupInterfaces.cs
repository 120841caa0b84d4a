namespace RALNOFEN.Parameters
{
    /// <summary>The game a gamified task stage runs in: its scene, and whether the scene unloads after.</summary>
    [PropertyGroupTitle("Gamification")]
    public interface IGamifiedPropertyGroup : IPropertyGroup
    {
        string GameSceneName { get; }
        bool UnloadGameSceneOnFinish { get; set; }
    }

    /// <summary>The kind of results a vision results screen shows.</summary>
    [PropertyGroupTitle("Result Screen Type")]
    public interface IVisionResults : IPropertyGroup
    {
    }
}

namespace RALNOFEN.Parameters
{
    /// <summary>A staircase's value at one step. ForagingTask names it by an alias and uses nothing from it.</summary>
    public class StaircaseValue
    {
    }
}
