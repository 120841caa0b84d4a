using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.Feedbacks;
using UnityEngine.Serialization;

namespace MoreMountains.InfiniteRunnerEngine
{
	/// <summary>
	/// Spawns an explosion and deactivates this object when the player enters its collision zone.
	/// To use it, simply drag it to a gameobject with a collider attached.
	/// </summary>
	public class Watershark : MonoBehaviour
	{
		[FormerlySerializedAs("Explosion")] [SerializeField] GameObject explosion = null;
		
		protected Animator explosionAnimator;
		protected CameraBehavior _camera;

		// Use this for initialization
		void Start()
		{
			// Start throws if explosion is unassigned or no object is tagged MainCamera.
			explosionAnimator = explosion.GetComponent<Animator>();
			_camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraBehavior>();

		}
		
		/// <summary>
		/// Triggered when something collides with this object
		/// </summary>
		/// <param name="collidingObject">Something colliding with this object.</param>
		protected virtual void OnTriggerEnter2D(Collider2D collidingObject)
		{
			// Only a Player-tagged object that also carries a PlayableCharacter triggers the
			// splash.
			if (collidingObject.GetComponent<PlayableCharacter>() == null)
				return;
			if (!collidingObject.CompareTag("Player"))
				return;
            // The splash goes at the left edge and vertical centre of this object's renderer
            // bounds, at z 0. For example, bounds from x 2 to 6 and y 1 to 3 place it at (2, 2,
            // 0). This object needs a Renderer.
            GameObject Splash = Instantiate(explosion);Splash.transform.position = new Vector3(transform.GetComponent<Renderer>().bounds.min.x, transform.GetComponent<Renderer>().bounds.center.y,0);
            // The Explode bool is only set if the splash's animator has that parameter.
            Splash.GetComponent<Animator>().UpdateAnimatorBoolIfExists("Explode", true);
			// Once deactivated, this object receives no further triggers, so each watershark
			// splashes only once.
			gameObject.SetActive(false);
		}
	}
}
