using UnityEngine;

namespace NewDmccSternberg
{
  /// <summary>
  /// The colours of the two word lists and of the probe, by key of the scene's set.
  /// </summary>
  [CreateAssetMenu(fileName = "DmccSternberg", menuName = "Assessment Assets/NewMuri/DmccSternberg Stimulus Set", order = 1)]
  public class DmccSternbergStimulusSet : ScriptableObject
  {
    public string key;
    public Color list1Color = Color.black;
    public Color list2Color = Color.black;
    public Color probeColor = Color.black;
  }
}
