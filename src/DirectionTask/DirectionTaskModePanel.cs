namespace DirectionTask
{
    /// <summary>
    /// The panel of a direction stage. Its controller view elements are the direction task's (as
    /// the scene holds them); DirectionTaskBootstrapper builds and runs the task on them.
    /// </summary>
    public class DirectionTaskModePanel : TaskModePanel
    {
    }
}
