namespace ActivityUx
{
    /// <summary>
    /// Stored under "SceneTransitionProperties" in InterSceneProperties when a scene is entered through a transition.
    /// </summary>
    public interface ISceneTransitionProperties
    {
    }
}
