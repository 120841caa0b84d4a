using TaskPattern;

/// <summary>
/// Base of the response view configs that tasks hand to their response views each trial.
/// </summary>
public class TaskResponseViewConfig : ITaskViewConfig
{
}
