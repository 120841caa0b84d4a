using System;
using System.Collections.Generic;
using TaskPattern;

namespace JALVOTIA.Core {
	/// <summary>
	/// Runs a list of tasks one after another and calls OnCompleted when none is left.
	/// </summary>
	public interface ITaskRunner {
		List<ITask> Tasks { get; set; }
		Action<ITaskRunner> OnCompleted { get; set; }
		ITask CurrentTask { get; }
		void Start();
		void Cancel();
	}
}
