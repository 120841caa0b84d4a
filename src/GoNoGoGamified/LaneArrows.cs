/*
 * Animates the lane-arrow mesh by scrolling its texture offset and pulsing its alpha between
 * minAlpha and maxAlpha. The game manager rewrites those limits for each navigation stimulus.
 */
using UnityEngine;

namespace GoNoGoGamified
{
    public class LaneArrows : MonoBehaviour
    {
        public MeshRenderer meshRenderer;
        public Vector2 offsetSpeed = new Vector2(0.1f, 0.1f);
        public float pulseSpeed = 2f;
        public float minAlpha = .2f;
        public float maxAlpha = 1;

        private Vector2 currentOffset = Vector2.zero;
        private Color originalColor;

        private bool isPaused;
        
        private void Start()
        {
            if (meshRenderer.sharedMaterial == null) return;
            // Works on a copy so the changes do not alter the material asset shared with other
            // renderers.
            meshRenderer.sharedMaterial = new Material(meshRenderer.sharedMaterial);
            originalColor = meshRenderer.sharedMaterial.color;
        }

        private void Update()
        {
            // Alpha maps the sine to the range 0..1, so sine 0 gives the midpoint. Because it uses
            // Time.time, the pulse resumes at its current phase after a pause.
            if (meshRenderer.sharedMaterial == null || isPaused) return;

            currentOffset += offsetSpeed * Time.deltaTime;
            meshRenderer.sharedMaterial.mainTextureOffset = currentOffset;
            
            // Pulsate alpha
            float alpha = Mathf.Lerp(minAlpha, maxAlpha, (Mathf.Sin(Time.time * pulseSpeed) + 1) / 2f);
            meshRenderer.sharedMaterial.color = new Color(originalColor.r, originalColor.g, originalColor.b, alpha);
        }

        public void Pause(bool b)
        {
            isPaused = b;
        }
    }
}
