using TaskPattern;

namespace JALVOTIA.Core {
	/// <summary>
	/// A task whose logging hooks go through one ICoreTaskLogger; CoreGeneralTaskBuilder sets it.
	/// </summary>
	public interface ICoreTask : ITask {
		ICoreTaskLogger TaskLogger { get; set; }
	}
}
