using UnityEngine;

namespace NewDmccAxCpt {
  /// <summary>
  /// One trial as the trial script gives it: the cue and probe letters, the border shown before the
  /// probe (colour key and vertical position) and the correct button of each of the two responses
  /// (0 the left button, 1 the right button).
  /// </summary>
  public class DmccAxCptDatasetItem {
    public int trialN;
    public string trialType;
    public string cue;
    public string probe;
    public string borderColor;
    public float bcPosition;
    public int cueCorrectResponse;
    public int probeCorrectResponse;
  }
}
