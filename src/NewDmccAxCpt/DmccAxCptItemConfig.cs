using UnityEngine;

namespace NewDmccAxCpt {
  /// <summary>
  /// What the views show for the current trial: the two letters, the border's colour and its
  /// vertical position (a multiple of the elements' offCenterOffset).
  /// </summary>
  public class DmccAxCptItemConfig {
    public string trialType;
    public string cue;
    public string probe;
    public float bcPosition;
    public Color borderColor;
  }
}
