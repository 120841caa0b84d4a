/*
 * Holds a delay and a duration, as doubles, for one trial item.
 */
using UnityEngine;

namespace SimpleStimulusResponse.Task.Timing
{
  public class SimpleStimulusResponseTrialItemTimingConfig
  {
    public double Delay;
    public double Duration;
  }
}
