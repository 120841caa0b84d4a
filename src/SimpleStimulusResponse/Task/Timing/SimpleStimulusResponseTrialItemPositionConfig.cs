/*
 * Holds one 2D position for a trial item.
 */
using UnityEngine;

namespace SimpleStimulusResponse.Task.Timing
{
  public class SimpleStimulusResponseTrialItemPositionConfig
  {
    public Vector2 Position;
  }
}
