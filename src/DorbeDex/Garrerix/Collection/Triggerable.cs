using UnityEngine;

namespace DorbeDex.Garrerix.Collection
{
    /// <summary>
    /// Collects its collectible once, when the player's collider first overlaps the collectible's
    /// trigger while this component is enabled.
    /// </summary>
    public class Triggerable : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D other)
        {
            // Trigger messages reach disabled components too, so a disabled one ignores them.
            if (!enabled || !other.CompareTag("Player")) return;
            enabled = false;
            gameObject.SendMessage("OnCollection", SendMessageOptions.DontRequireReceiver);
        }
    }
}
