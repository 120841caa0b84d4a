using TaskPattern;

namespace EFMat {
	/// <summary>
	/// What a finished practice block tells its task runner: failedPractice makes the runner play
	/// the remedial block after it (see RemedialTaskRunner); completedOk marks a block that ran to
	/// its end.
	/// </summary>
	public class EFMatTaskOutput : ITaskOutput {
		public bool completedOk;
		public bool failedPractice;
	}
}
