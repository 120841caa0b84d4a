using System;
using TaskPattern;

namespace JALVOTIA.Core {
	/// <summary>
	/// A trial that runs its elements as one sequence and reports the trial's output when done.
	/// </summary>
	public interface ICoreTrialElementsRunner {
		void RunSequence(Action<ITaskTrial, ITaskTrialOutput> trialDone);
	}

	/// <summary>
	/// One element of a trial; it can begin from its JSON config.
	/// </summary>
	public interface ICoreTrialElement {
		void Begin();
		void BeginWithJson(string json);
		void Done();
	}
}
