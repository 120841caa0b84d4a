using System;
using UnityEngine.UI;

namespace CoreSkin
{
    /// <summary>
    /// Interactable state of buttons with a change event: skinned buttons listen to it to redraw
    /// when their button is turned on or off.
    /// </summary>
    public static class ButtonExtensions
    {
        /// <summary>Raised with the button and its new state, for every button set through SetInteractable.</summary>
        public static event Action<Button, bool> OnButtonInteractableChange;

        public static bool GetInteractable(this Button button) => button.interactable;

        /// <summary>Sets the state and raises the event when it changed.</summary>
        public static void SetInteractable(this Button button, bool interactable)
        {
            if (button.interactable == interactable)
                return;

            button.interactable = interactable;
            OnButtonInteractableChange?.Invoke(button, interactable);
        }
    }
}
