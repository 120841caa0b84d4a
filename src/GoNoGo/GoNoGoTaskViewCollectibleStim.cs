/*
 * A collectible item that shows a built shape and plays a single glow pulse. The glow alpha
 * follows glowCurve over the given duration, and the pulse stops advancing while the inherited
 * pause flag is set.
 */
using PolyRules;
using System.Collections;
using UnityEngine;

namespace GoNoGo {
    public class GoNoGoTaskViewCollectibleStim : GoNoGoTaskViewItem {
        [SerializeField] public Shape shape;

        [SerializeField] public CanvasGroup glowVisual;
        [SerializeField] public AnimationCurve glowCurve;

        private Coroutine glowAnimation;

        /// <summary>
        /// base.Awake is not called, so the inherited ClearTimer does not run for this item.
        /// </summary>
        protected override void Awake() {
            HideShape();
            glowVisual.alpha = 0;
        }

        public void ShowShape(ShapeBuildInstructions instructions, float animationDuration) {
            shape.BuildShape(instructions, 1f);
            ShowShape(animationDuration);
        }

        public void ShowShape(float animationDuration) {
            shape.gameObject.SetActive(true);

            // Any running glow is stopped first, so a repeat call starts the pulse again from
            // zero.
            if (glowAnimation != null) StopCoroutine(glowAnimation);
            glowAnimation = StartCoroutine(GlowAnimation(animationDuration));
        }

        public void HideShape() {
            shape.gameObject.SetActive(false);
        }

        public void HideGlow() {
            if (glowAnimation != null) StopCoroutine(glowAnimation);
            glowVisual.alpha = 0;
        }

        // Utility Methods

        private IEnumerator GlowAnimation(float duration) {
            var elapsedTime = 0f;
            while (elapsedTime < duration) {
                float t = elapsedTime / duration;
                glowVisual.alpha = glowCurve.Evaluate(t);
                // While paused, elapsed time does not advance, so the glow holds its current
                // alpha.
                if (!isPaused) elapsedTime += Time.deltaTime;
                yield return null; // Wait until next frame
            }

            glowVisual.alpha = 0;
        }
    }
}
