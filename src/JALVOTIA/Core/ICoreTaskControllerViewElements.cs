using TaskPattern;
using CoreTP;

namespace JALVOTIA.Core {
	/// <summary>
	/// The scene objects a core task controller hands to its tasks.
	/// </summary>
	public interface ICoreTaskControllerViewElements {
	}

	/// <summary>
	/// Finds view elements in the scene by key.
	/// </summary>
	public interface ICoreViewElementsProvider {
		ICoreViewElements ViewElementsWithKey(string key);
	}

	/// <summary>
	/// The elements a core task's stimulus view shows.
	/// </summary>
	public interface ICoreStimulusViewElements : ITaskViewElements {
	}

	/// <summary>
	/// The elements a core task's response view shows.
	/// </summary>
	public interface ICoreResponseViewElements : ITaskViewElements {
	}
}
