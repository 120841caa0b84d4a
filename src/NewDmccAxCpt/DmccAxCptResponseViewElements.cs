using JALVOTIA.Core;
using UnityEngine.UI;

namespace NewDmccAxCpt {
  /// <summary>
  /// The two answer buttons: left answers 0, right answers 1.
  /// </summary>
  public class DmccAxCptResponseViewElements : CoreResponseViewElements {
    public Button leftButton;
    public Button rightButton;
  }
}
