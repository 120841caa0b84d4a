/*
 * Holds one response item's container and button; label reads the button's labelText, so it needs
 * responseButton to be set.
 */
using TaskPattern;
using TMPro;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Response {
    public class SimpleStimulusResponseTaskResponseItemViewElements : MonoBehaviour, ITaskViewElements {
        public Transform container;
        public GeneralResponseButton responseButton;

        public TMP_Text label {
            get { return responseButton.labelText; }
        }
    }
}
