/*
 * View settings for the task view, holding one includeProgess flag.
 */
using TaskPattern;

namespace NewMuriMulti {
  public class MuriMultiTaskViewConfig: ITaskViewConfig {
    public bool includeProgess;
  }
}
