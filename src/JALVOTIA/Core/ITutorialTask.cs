namespace JALVOTIA.Core {
	/// <summary>
	/// Marks a task that is a tutorial rather than a scored block.
	/// </summary>
	public interface ITutorialTask {
	}
}
