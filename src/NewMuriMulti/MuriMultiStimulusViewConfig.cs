/*
 * Per-trial settings for the stimulus view, built by MuriMultiTask.NextStimulusViewConfig; the
 * view reads itemConfig.
 */
using TaskPattern;

namespace NewMuriMulti {
  public class MuriMultiStimulusViewConfig: ITaskViewConfig {
    public MuriMultiTaskConfig taskConfig;
    public MuriMultiItemConfig itemConfig;
    public MuriMultiTimingConfig timingConfig;
  }
}
