/*
 * Per-run settings object for the task view, holding one boolean flag.
 */
using TaskPattern;

namespace NewDmccAxCpt {
  public class DmccAxCptTaskViewConfig : ITaskViewConfig {
		public bool includeProgess;
  }
}
