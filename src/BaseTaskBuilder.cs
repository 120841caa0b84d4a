using TaskPattern;

/// <summary>
/// The task builder that tasks outside the EFMat family derive from. It assembles a task from
/// the same overridable Use* factories as EFMatTaskBuilder, in the same wiring order.
/// </summary>
public class BaseTaskBuilder : EFMat.EFMatTaskBuilder
{
}
