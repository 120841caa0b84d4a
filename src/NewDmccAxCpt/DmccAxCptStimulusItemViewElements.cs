using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NewDmccAxCpt {
  /// <summary>
  /// One shown part of the stimulus: the letter (its text) or the border (its image).
  /// </summary>
  public class DmccAxCptStimulusItemViewElements : MonoBehaviour {
    public Transform container;
    public TextMeshProUGUI label;
    public Image image;
  }
}
