using UnityEngine;
using MoreMountains.Tools;
using System;
using UnityEngine.Serialization;

namespace MoreMountains.InfiniteRunnerEngine
{	
	/// <summary>
	/// Add this class to an object to create a parallax effect : this object will be cloned once to ensure there's always one object out of the camera bounds
	/// and, once this object is out of the camera bounds on the parallax's direction (defined in the inspector), it'll be repositionned to recreate an infinite parallax goodness.
	/// </summary>
	public class Parallax : MMObjectBounds {
        public enum PossibleDirections { Left, Right, Up, Down, Forwards, Backwards }

        [FormerlySerializedAs("ParallaxSpeed")]
        [SerializeField]
		private float parallaxSpeed;
		[FormerlySerializedAs("ParallaxDirection")]
		[SerializeField]
		private PossibleDirections parallaxDirection;
        

        protected GameObject clone;
        protected Vector3 movement;
        protected Vector3 initialPosition;
        protected Vector3 newPosition;
        protected Vector3 direction;
        /// <summary>
        /// Size of the bounds along the scroll axis. It is both the spacing of the clone and the
        /// distance of the jump back.
        /// </summary>
        protected float width;

		protected virtual void Start () 
		{
            // Position 
            Vector3 currentPosition = transform.position;
            switch (parallaxDirection) {
	            case PossibleDirections.Left:
	            case PossibleDirections.Right:
	                // Left and Right share the x size, and the clone is placed on the side
	                // opposite to the movement.
	                width = GetBounds().size.x;
	                newPosition = new Vector3 (currentPosition.x + (parallaxDirection == PossibleDirections.Right ? -width : width), currentPosition.y, currentPosition.z);
	                break;
	            case PossibleDirections.Up:
	            case PossibleDirections.Down:
	                width = GetBounds().size.y;
	                newPosition = new Vector3 (currentPosition.x, currentPosition.y + (parallaxDirection == PossibleDirections.Up ? -width : width), currentPosition.z);
	                break;
	            case PossibleDirections.Forwards:
	            case PossibleDirections.Backwards:
	                width = GetBounds().size.z;
	                newPosition = new Vector3 (currentPosition.x, currentPosition.y, currentPosition.z + (parallaxDirection == PossibleDirections.Forwards ? -width : width)); 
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

			// instantiate
			initialPosition = currentPosition;
			// The clone sits one width behind the movement along the axis, so the two copies tile edge to
			// edge.
			clone = Instantiate (gameObject,newPosition,transform.rotation) as GameObject;
			// The clone gets no Parallax of its own, so it neither clones nor moves itself. This
			// object drives both copies.
			Destroy (clone.GetComponent<Parallax>());
		}

        protected virtual void Update()
		{
            if (LevelManager.Instance != null)
            {
                // Example: parallaxSpeed 5, level speed 2 and deltaTime 0.02 give 5/10*2*0.02 =
                // 0.02 units this frame.
                movement = direction * (parallaxSpeed / 10f * LevelManager.Instance.Speed * Time.deltaTime);    
            }
            else
            {
                movement = direction * (parallaxSpeed / 10f * Time.deltaTime);    
            }

			// Both copies get the same translation, so their spacing stays exactly one width.
			clone.transform.Translate (movement);
			transform.Translate (movement);

			// Both copies jump back together in the same frame, which keeps the pair continuous.
			if(ShouldResetPosition())
			{
                // Translate back 1 width (width = scene width in direction)
                transform.Translate(-direction * width);
                clone.transform.Translate(-direction * width);
            }
		}

        protected virtual bool ShouldResetPosition()
        {
            Vector3 currentPosition = transform.position;

            switch (parallaxDirection)
            {
                // True once the object is more than one width past its start. Example: Left with
                // width 8 from x 0 resets when x drops below -8.
                case PossibleDirections.Backwards: return currentPosition.z + width < initialPosition.z;
                case PossibleDirections.Forwards: return currentPosition.z - width > initialPosition.z;
                case PossibleDirections.Down: return currentPosition.y + width < initialPosition.y;
                case PossibleDirections.Up: return currentPosition.y - width > initialPosition.y;
                case PossibleDirections.Left: return currentPosition.x + width < initialPosition.x;
                case PossibleDirections.Right: return currentPosition.x - width > initialPosition.x;
                default: throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
