using UnityEngine;
using MoreMountains.Tools;
using UnityEngine.Serialization;

namespace MoreMountains.InfiniteRunnerEngine
{	
	/// <summary>
	/// Add this class to an object with a 2D collider set to is trigger, and it'll be considered as pickable by the player
	/// </summary>
	public class PickableObject : MonoBehaviour 
	{
		[FormerlySerializedAs("PickEffect")]
		[SerializeField]
		private GameObject pickEffect;
		[FormerlySerializedAs("PickSoundFx")]
		[SerializeField]
		private AudioClip pickSoundFx;

		/// <summary>
		/// On trigger enter 2D, we check for the player
		/// </summary>
		/// <param name="other">Other.</param>
		protected virtual void OnTriggerEnter2D(Collider2D other)
		{
			// 2D and 3D triggers share one path, so the same pickup works with either physics
			// system.
			TriggerEnter(other.gameObject);
		}

        /// <summary>
        /// On trigger enter 3D, we check for the player
        /// </summary>
        /// <param name="other">Other.</param>
        protected virtual void OnTriggerEnter(Collider other)
        {
            TriggerEnter(other.gameObject);
        }

        /// <summary>
        /// Check for object type
        /// </summary>
        /// <param name="collidingObject">Colliding object.</param>
		protected virtual void TriggerEnter(GameObject collidingObject)
		{
			PlayableCharacter player = collidingObject.GetComponent<PlayableCharacter>();
			// Any object without a PlayableCharacter is ignored and leaves the pickup untouched.
			if (player==null)
				return;
			
			// if we have a pick effect associated to this object, we instanciate it at its position 
			if (pickEffect!=null)
			{
				// The effect is spawned without a parent, so it survives this object being
				// deactivated below.
				Instantiate(pickEffect, this.transform.position, this.transform.rotation);				
			}

			// if we have a sound effect associated to this object, we play it
			if ((SoundManager.Instance!=null) && (pickSoundFx!=null))
			{
				SoundManager.Instance.PlaySound(pickSoundFx,transform.position,false);
			}

			// Runs before deactivation, so subclasses still act while the object is active.
			ObjectPicked ();

			// The pickup is deactivated rather than destroyed, which leaves it available for
			// reactivation.
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Override this to add symbolic feedback for player : like score up, etc...
		/// </summary>
		protected virtual void ObjectPicked()
		{
			// symbolic feedback action depending of the effect of this pickable => score up / etc.
		}
    }
}
