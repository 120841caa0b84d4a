using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NewDmccStroop
{
    /// <summary>
    /// One answer button with its colour label and a hotkey that gives the same answer.
    /// </summary>
    public class DmccStroopResponseButton : MonoBehaviour
    {
        private DmccStroopResponseView _responseView;

        public Button Button;
        public TextMeshProUGUI Label;
        public TextMeshProUGUI KeyLabel;
        public Image BackgroundImage;
        public string responseColor;

        public KeyCode Key;
        public int Index;

        private void Update()
        {
            // The view ignores the key unless it is taking an answer.
            if (_responseView != null && Key != KeyCode.None && Input.GetKeyDown(Key))
            {
                _responseView.TapButton(Index);
            }
        }

        public void SetResponseView(DmccStroopResponseView responseView)
        {
            _responseView = responseView;
        }
    }
}
