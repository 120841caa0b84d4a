using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.Feedbacks;

namespace MoreMountains.InfiniteRunnerEngine
{
    /// <summary>
    /// Just add this component to an object and if the player goes through it, its life will drop to 0
    /// </summary>
    public class KillsPlayerOnTouch : MonoBehaviour 
	{
		/// <summary>
		/// 2D and 3D triggers both go through the same check, so this works with either collider
		/// type.
		/// </summary>
		protected virtual void OnTriggerEnter2D(Collider2D other)
		{
            TriggerEnter(other.gameObject);
        }

        protected virtual void OnTriggerEnter(Collider other)
        {
            TriggerEnter(other.gameObject);
        }

        protected virtual void TriggerEnter(GameObject collidingObject)
        {
            // if what we're colliding with isn't the player, we do nothing and exit
            if (!collidingObject.CompareTag("Player"))
            {
                return;
            }
            // A Player-tagged object without a PlayableCharacter is ignored, and so is an
            // invincible character. Only after both checks does the level manager kill it.
            PlayableCharacter collidingCharacter = collidingObject.GetComponent<PlayableCharacter>();
            if (collidingCharacter == null)
            {
                return;
            }
            if (collidingCharacter.Invincible)
            {
                return;
            }
            LevelManager.Instance.KillCharacter(collidingCharacter);
        }
    }
}
