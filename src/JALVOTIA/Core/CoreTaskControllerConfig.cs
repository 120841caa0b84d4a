/*
 * Holds the view elements and task config that the controller hands to its tasks provider.
 */
using TaskPattern;

namespace JALVOTIA.Core {
	public class CoreTaskControllerConfig : ICoreTaskControllerConfig {
		public ICoreTaskControllerViewElements ViewElements { get; set; }
		public ICoreTaskConfig TaskConfig { get; set; }
	}
}
