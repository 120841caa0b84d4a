namespace ForagingTask
{
    /// <summary>
    /// The panel of a foraging stage (usually a local assessment's task configuration). Its
    /// controller view elements are the foraging task's; ForagingTaskBootstrapper runs the task in
    /// the stage's game scene.
    /// </summary>
    public class ForagingTaskModePanel : TaskModePanel
    {
    }
}
