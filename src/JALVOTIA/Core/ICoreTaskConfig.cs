namespace JALVOTIA.Core {
	/// <summary>
	/// Marks a task's config; the panel builds it from the stage and the tasks provider hands a
	/// copy of it to every task builder.
	/// </summary>
	public interface ICoreTaskConfig {
	}
}
