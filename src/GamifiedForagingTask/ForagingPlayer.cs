using UnityEngine;

namespace GamifiedForagingTask
{
    /// <summary>
    /// The player of the foraging game: it starts each trial at the centre of the safe zone and
    /// moves at its speed toward the point it was sent to (a tapped line). Its CircleCollider2D's
    /// radius, scaled with it, is how close it must come to a line to be on it.
    /// </summary>
    [RequireComponent(typeof(CircleCollider2D))]
    public class ForagingPlayer : MonoBehaviour
    {
        /// <summary>
        /// World units a second.
        /// </summary>
        [SerializeField] private float speed = 8f;

        private Vector3 target;

        /// <summary>
        /// The collider's radius in world units.
        /// </summary>
        public float Radius => GetComponent<CircleCollider2D>().radius * transform.lossyScale.x;

        public void MoveTo(Vector3 position)
        {
            target = new Vector3(position.x, position.y, transform.position.z);
        }

        /// <summary>
        /// One frame's move; the game calls it while the player may move.
        /// </summary>
        public void UpdateMovement()
        {
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }

        /// <summary>
        /// Back to the centre, standing still.
        /// </summary>
        public void Reset()
        {
            transform.position = Vector3.zero;
            target = Vector3.zero;
        }
    }
}
