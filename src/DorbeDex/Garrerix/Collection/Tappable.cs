using UnityEngine;

namespace DorbeDex.Garrerix.Collection
{
    /// <summary>
    /// Collects its collectible once, when a click or tap lands on its collider while this
    /// component is enabled. The tap is used up, so the player does not jump for it.
    /// </summary>
    public class Tappable : MonoBehaviour
    {
        private void OnMouseDown()
        {
            if (!enabled) return;
            enabled = false;
            CollectibleHandler.TapHandled();
            gameObject.SendMessage("OnCollection", SendMessageOptions.DontRequireReceiver);
        }
    }
}
