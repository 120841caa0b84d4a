using JALVOTIA.Core;
using TMPro;
using UnityEngine.UI;

namespace NewDmccSternberg
{
  /// <summary>
  /// The Sternberg task's stimulus and response elements.
  /// </summary>
  public class DmccSternbergTaskViewElements : CoreTaskViewElements
  {
  }

  /// <summary>
  /// The texts of the two word lists and of the probe word.
  /// </summary>
  public class DmccSternbergStimulusViewElements : CoreStimulusViewElements
  {
    public TextMeshProUGUI list1Text;
    public TextMeshProUGUI list2Text;
    public TextMeshProUGUI probeText;
  }

  /// <summary>
  /// The two answer buttons: yes (the probe was in the lists) answers 0, no answers 1.
  /// </summary>
  public class DmccSternbergResponseViewElements : CoreResponseViewElements
  {
    public Button yesButton;
    public Button noButton;
  }
}
