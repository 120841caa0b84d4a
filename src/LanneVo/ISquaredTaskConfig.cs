namespace JALVOTIA.Core
{
	/// <summary>
	/// Marks the config of a squared task (the two-button tasks laid out in squares).
	/// </summary>
	public interface ISquaredTaskConfig
	{
	}
}
