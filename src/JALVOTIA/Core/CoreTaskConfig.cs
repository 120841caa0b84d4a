namespace JALVOTIA.Core {
	/// <summary>
	/// Concrete ICoreTaskConfig with no members of its own.
	/// </summary>
	public class CoreTaskConfig : ICoreTaskConfig {
	
	}
}
