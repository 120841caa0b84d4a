namespace GoNoGo
{
    /// <summary>
    /// The panel of a GoNoGo stage. Its controller view elements are GoNoGo's (as the scene holds
    /// them); GoNoGoTaskBootstrapper builds and runs the task on them.
    /// </summary>
    public class GoNoGoTaskModePanel : TaskModePanel
    {
    }
}
