namespace DirectionTask
{
    /// <summary>
    /// The panel of a direction runner stage. Its controller view elements are the direction
    /// task's; DirectionGamifiedTaskBootstrapper runs the task in the runner scene.
    /// </summary>
    public class DirectionGamifiedTaskModePanel : DirectionTaskModePanel
    {
    }
}
