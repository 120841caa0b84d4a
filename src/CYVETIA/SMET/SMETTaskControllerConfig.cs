/*
 * Carries the view elements and task config handed to the task provider.
 */
using TaskPattern;

namespace CYVETIA.SMET {
	public class SMETTaskControllerConfig: ITaskControllerConfig {
		public SMETTaskControllerViewElements viewElements;
		public SMETTaskConfig taskConfig;
	}
}
