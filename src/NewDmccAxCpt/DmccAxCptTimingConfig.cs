/*
 * Durations in seconds for each trial phase; the sequence controller converts the two response
 * timeouts to milliseconds.
 */
using TaskPattern;

namespace NewDmccAxCpt {
  public class DmccAxCptTimingConfig : GeneralTaskTimingConfig {
    public float cueDuration = 0.5f;
    public float delayDuration = 4f;
    public float borderDuration = 0.3f;
    public float probeDuration = 0.5f;
    public float itiDuration = 1.3f;
    public float response1Timeout = 5.5f;
    public float response2Timeout = 5.5f;
    public float beforeMWDuration = 1f;
    public float afterMWDuration = 1f;
    public float feedbackDuration = 0.5f;
    /// <summary>
    /// Chooses between stimuli of fixed length and stimuli that a response can cut short.
    /// </summary>
    public bool fixedStimDuration = true;
	}
}
