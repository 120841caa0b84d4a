using UnityEngine;
using MoreMountains.Tools;
using UnityEngine.Serialization;

namespace MoreMountains.InfiniteRunnerEngine
{	
	/// <summary>
	/// Moves its object each frame along direction, scaled by the level's speed when a LevelManager
	/// exists; acceleration keeps adding to speed until the object is re-enabled.
	/// </summary>
	public class MovingObject : MonoBehaviour 
	{
		[FormerlySerializedAs("Speed")]
		// speed, acceleration and direction for your object
		[Header("Movement")]
		[SerializeField]
		private float speed;
		[FormerlySerializedAs("Acceleration")]
		[SerializeField]
		private float acceleration; // final speed = Speed + (Acceleration * time spent alive)
        [FormerlySerializedAs("Direction")]
        [SerializeField]
		private Vector3 direction=Vector3.left;
        [FormerlySerializedAs("DirectionCanBeChangedBySpawner")]
        [Header("Behaviour")]
		[SerializeField]
		private bool directionCanBeChangedBySpawner = true;
		[FormerlySerializedAs("MovementSpace")]
		[SerializeField]
		private Space movementSpace=Space.World;

        private Vector3 _movement;
        private float _initialSpeed;

        /// <summary>
        /// On Awake we store our initial values
        /// </summary>
        protected virtual void Awake()
		{
            // Captures the inspector speed so that speed gained through acceleration can be undone
            // later.
            _initialSpeed = speed;
        }

        /// <summary>
        /// When enabled, restore initial speed
        /// </summary>
        protected virtual void OnEnable()
        {
            // Re-enabled objects restart at the stored speed instead of the speed they had
            // accumulated before.
            speed = _initialSpeed;
        }

        /// <summary>
        /// On Update, we move our object
        /// </summary>
        protected virtual void Update()
		{
			Move ();
		}

		/// <summary>
		/// At each frame, we translate our object by its speed vector, and increase its speed based on its acceleration
		/// </summary>
		public virtual void Move()
		{
            if (LevelManager.Instance == null)
            {
                _movement=direction * (speed/10f * Time.deltaTime);    
            }
            else
            {
                // Example: speed 10, level speed 2 and deltaTime 0.02 give 10/10*2*0.02 = 0.04
                // units this frame.
                _movement = direction * (speed/10f * LevelManager.Instance.Speed * Time.deltaTime);    
            }
			
			transform.Translate (_movement,movementSpace);
			speed += acceleration*Time.deltaTime;
		}

		/// <summary>
		/// Intended to be called by a spawner, lets it define the direction a spawned object should follow
		/// </summary>
		/// <param name="newDirection">New direction.</param>
		public virtual void SetDirection(Vector3 newDirection)
		{
			if (directionCanBeChangedBySpawner)
			{
				direction = newDirection;
			}
		}

        /// <summary>
        /// Sets the speed passed as a param as the new speed
        /// </summary>
        /// <param name="s"></param>
		public void SetSpeed(float s)
        {
            speed = s;
            // Also overwrites the stored value, so the next OnEnable restores s rather than the
            // inspector speed.
            _initialSpeed = speed;
        }
    }
}
