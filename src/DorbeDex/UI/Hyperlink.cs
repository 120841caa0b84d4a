/*
 * When the required Button is clicked, opens url through Application.OpenURL, doing nothing if url
 * is null or empty. The listener is attached once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorbeDex.UI {
  [RequireComponent(typeof(Button))]
  public class Hyperlink : MonoBehaviour {
    public string url;

    private Button button;

    private void Awake() {
      button = GetComponent<Button>();
      button.onClick.AddListener(OpenURL);
    }

    private void OpenURL() {
      if (url != null && url != "") {
        Application.OpenURL(url);
      }
    }
  }
}
