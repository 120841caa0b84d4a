/*
 * Per-trial settings given to the stimulus view: the task-wide, item and timing configs.
 */
using TaskPattern;

namespace NewDmccAxCpt {
  public class DmccAxCptStimulusViewConfig : ITaskViewConfig {
		public DmccAxCptTaskConfig taskConfig;
		public DmccAxCptItemConfig itemConfig;
		public DmccAxCptTimingConfig timingConfig;
  }
}
