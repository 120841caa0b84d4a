/*
 * One response button. Each frame it checks its assigned key and forwards its Index to the owning
 * MuriMultiResponseView through TapButton, which ignores input after a response. SetResponseView
 * must run before any key press.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NewMuriMulti
{
    public class MuriMultiResponseButton : MonoBehaviour
    {
        private MuriMultiResponseView _muriMultiResponseView;

        public Button Button;
        public Button BottomButton;

        public TextMeshProUGUI Label;
        public string responseColor;
        public TextMeshProUGUI KeyLabel;

        public Image BackgroundImage;

        public KeyCode Key;
        /// <summary>
        /// Set to a 1-based value by MuriMultiResponseView.AddListeners.
        /// </summary>
        public int Index;

        private void Update()
        {
            if (Input.GetKeyDown(Key))
            {
                OnClick(Index);
            }
        }

        public void SetResponseView(MuriMultiResponseView MuriMultiResponseView)
        {
            _muriMultiResponseView = MuriMultiResponseView;
        }

        /// <summary>
        /// The parameter hides the Index field, so the view receives whatever value the caller
        /// passes.
        /// </summary>
        public void OnClick(int Index)
        {
            _muriMultiResponseView.TapButton(Index);
        }
    }
}
