using UnityEngine;

namespace DorbeDex.Garrerix.Scene
{
    /// <summary>
    /// A background layer that follows the game camera by a share of its movement: 0 stands still
    /// in the world, 1 moves with the camera.
    /// </summary>
    public class ParallaxGroup : MonoBehaviour
    {
        [SerializeField] private float parallaxFactor = 0.5f;

        private Vector3 startPosition;
        private Vector3 cameraStart;

        private void Awake()
        {
            startPosition = transform.position;
            cameraStart = GarrerixCamera.instance != null ? GarrerixCamera.instance.transform.position : Vector3.zero;
        }

        private void LateUpdate()
        {
            ParallaxMove();
        }

        public void ParallaxMove()
        {
            if (GarrerixCamera.instance == null) return;
            Vector3 moved = GarrerixCamera.instance.transform.position - cameraStart;
            transform.position = new Vector3(startPosition.x + moved.x * parallaxFactor, startPosition.y + moved.y * parallaxFactor, startPosition.z);
        }
    }
}
