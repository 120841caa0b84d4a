using ADHD.Progression.Dummy;
using TaskPattern;

/// <summary>
/// Runs the progression's dummy stage on the TaskModePanel: its controller ends a frame after it
/// begins.
/// </summary>
public class AdhdProgressionDummyTaskBootstrapper : GeneralTaskBootstrapper
{
    protected override ITaskController CreateController()
    {
        return new AdhdProgressionDummyTaskController().Configure(null);
    }
}
