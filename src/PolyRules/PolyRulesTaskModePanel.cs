namespace PolyRules
{
    /// <summary>
    /// The panel of a PolyRules stage. Its controller view elements are PolyRules' (as the scene
    /// holds them); PolyRulesTaskBootstrapper builds and runs the task on them.
    /// </summary>
    public class PolyRulesTaskModePanel : TaskModePanel
    {
    }
}
