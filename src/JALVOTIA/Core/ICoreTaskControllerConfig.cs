using TaskPattern;

namespace JALVOTIA.Core {
	/// <summary>
	/// Carries the scene's view elements and the task config from the panel to the controller.
	/// </summary>
	public interface ICoreTaskControllerConfig : ITaskControllerConfig {
		ICoreTaskControllerViewElements ViewElements { get; set; }
		ICoreTaskConfig TaskConfig { get; set; }
	}
}
