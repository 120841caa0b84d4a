using UnityEngine;
using MoreMountains.Tools;
using System;
using UnityEngine.Serialization;

namespace MoreMountains.InfiniteRunnerEngine
{	
	/// <summary>
	/// Add this class to an object to create a parallax effect : this object will reposition itself once it's fully out of the camera, 
	/// along the scene, growing as the scene grows and requires it.
	/// Basically with this, infinite forest and cities are now only a setup instead of a technical headache.
	/// </summary>
	public class ParallaxNoClone : MMObjectBounds {
		[FormerlySerializedAs("ParallaxSpeed")]
		[SerializeField]
		private float parallaxSpeed;
		[FormerlySerializedAs("ParallaxDirection")]
		[SerializeField]
		private PossibleDirections parallaxDirection;

        public enum PossibleDirections { Left, Right, Up, Down, Forwards, Backwards }

        protected Vector3 movement;
        protected Vector3 initialPosition;
        protected Vector3 newPosition;
        protected Vector3 direction;
		/// <summary>
		/// Size of the object's bounds along the scroll axis, measured once in Start. It is also
		/// how far the object jumps back when it wraps.
		/// </summary>
		protected float width;

        /// <summary>
        /// On start, we determine our various moving factors based on the direction defined in the inspector
        /// </summary>
        protected virtual void Start () 
		{
            // Position 
            Vector3 currentPosition = transform.position;
            switch (parallaxDirection) {
	            case PossibleDirections.Left:
	            case PossibleDirections.Right:
	                // Left and Right use the x size, Up and Down use y, and Forwards and Backwards
	                // use z.
	                width = GetBounds().size.x;
	                newPosition = new Vector3 (currentPosition.x + width, currentPosition.y, currentPosition.z);
	                break;
	            case PossibleDirections.Up:
	            case PossibleDirections.Down:
	                width = GetBounds().size.y;
	                newPosition = new Vector3 (currentPosition.x, currentPosition.y + width, currentPosition.z);
	                break;
	            case PossibleDirections.Forwards:
	            case PossibleDirections.Backwards:
	                width = GetBounds().size.z;
	                newPosition = new Vector3 (currentPosition.x, currentPosition.y, currentPosition.z + width); 
	                break;
	            default: 
	                throw new ArgumentOutOfRangeException();
            }

            // direction
            switch (parallaxDirection)
            {
                case PossibleDirections.Backwards: direction = Vector3.back; break;
                case PossibleDirections.Forwards:  direction = Vector3.forward; break;
                case PossibleDirections.Down:  direction = Vector3.down;  break;
                case PossibleDirections.Up:    direction = Vector3.up;  break;
                case PossibleDirections.Left:  direction = Vector3.left;  break;
                case PossibleDirections.Right: direction = Vector3.right; break;
                default: direction = direction; break;
            }
			// Reference point for the wrap test. It is never updated, so every reset is measured
			// from the starting position.
			initialPosition = currentPosition;
		}

		/// <summary>
		/// At each frame, we translate our object
		/// </summary>
        protected virtual void Update()
		{
            if (LevelManager.Instance != null)
            {
                // Example: parallaxSpeed 4, level speed 3 and deltaTime 0.02 give 4/10*3*0.02 =
                // 0.024 units this frame.
                movement = direction * (parallaxSpeed / 10f * LevelManager.Instance.Speed * Time.deltaTime);    
            }
            else
            {
                movement = direction * (parallaxSpeed / 10f * Time.deltaTime);    
            }
             
			// Translate defaults to local space, so direction is taken relative to the object's
			// rotation.
			transform.Translate (movement);

			if(ShouldResetPosition())
			{
                // Translate back 1 width (width = scene width in direction)
                transform.Translate(-direction * width);
            }
		}

        /// <summary>
        /// Returns true if the object should be translated
        /// </summary>
        /// <returns><c>true</c>, if reset position should be done, <c>false</c> otherwise.</returns>
        protected virtual bool ShouldResetPosition()
        {
            // Returns true once the object has travelled more than one width from its starting
            // position in the chosen direction.
            Vector3 currentPosition = transform.position;

            switch (parallaxDirection)
            {
                // Example: Backwards with width 10 from z 5 resets when z drops below -5.
                case PossibleDirections.Backwards: return currentPosition.z + width < initialPosition.z;
                case PossibleDirections.Forwards:  return currentPosition.z - width > initialPosition.z;
                case PossibleDirections.Down:  return currentPosition.y + width < initialPosition.y;
                case PossibleDirections.Up: return currentPosition.y - width > initialPosition.y;
                case PossibleDirections.Left: return currentPosition.x + width < initialPosition.x;
                case PossibleDirections.Right: return currentPosition.x - width > initialPosition.x;
                default: throw new System.ArgumentOutOfRangeException();
            }
        }
	}
}
