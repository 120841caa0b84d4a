/*
 * Wraps a Unity UI button so callers can attach click callbacks, clear them and switch whether it
 * accepts input.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GoNoGo
{
    public class GoNoGoTaskResponseViewButton : MonoBehaviour
    {
        [SerializeField]
        private Button button;

        public void AddListeners(Action onClick)
        {
            // Listeners stack, so call RemoveAllListeners before adding again or one click runs
            // every callback.
            button.onClick.AddListener(() => onClick());
        }

        public void RemoveAllListeners()
        {
            button.onClick.RemoveAllListeners();
        }

        public void ToggleInteractable(bool enabled)
        {
            button.interactable = enabled;
        }
    }
}
