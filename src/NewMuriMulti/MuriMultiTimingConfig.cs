/*
 * Timings for one trial in seconds, as passed to AddWaitSeconds and StartDelay; the sequence
 * controller converts response1Timeout to milliseconds.
 */
using TaskPattern;

namespace NewMuriMulti {
  public class MuriMultiTimingConfig: GeneralTaskTimingConfig {
    public float cueDuration = 0.5f;
    public float delayDuration = 4.0f;
    public float borderDuration = 0.3f;
    public float probeDuration = 0.5f;
    public float itiDuration = 1.3f;
    public float simDuration = 1f;
    public float responseTimeout = 5.0f;
    public float feedbackDuration = 1.0f;
    public float response1Timeout = 5.5f;
    public float response2Timeout = 5.5f;
    public float beforeMWDuration = 1.0f;
    public float afterMWDuration = 1.0f;

    /// <summary>
    /// When true, the sequence waits out the full cue and probe windows; when false, the cue ends
    /// early once a response arrives.
    /// </summary>
    public bool fixedStimDuration = true;
  }
}
