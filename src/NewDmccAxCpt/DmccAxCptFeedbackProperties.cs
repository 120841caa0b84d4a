using TaskPattern;

namespace NewDmccAxCpt {
  /// <summary>
  /// One trial's outcome for the feedback display.
  /// </summary>
  public class DmccAxCptFeedbackProperties : ITaskTrialFeedbackProperties {
    public bool isCueResponseCorrect;
    public bool isProbeResponseCorrect;
    public bool isTimeout;
    public DmccAxCptTimingConfig timingConfig;
  }
}
