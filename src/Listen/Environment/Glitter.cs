/*
 * Tints a particle system's color-over-lifetime gradient between a cold and a warm color as the
 * score parameter changes. Each change is applied at once rather than through the base class's
 * coroutines.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Listen.Environment
{
    public class Glitter : EnvironmentObject
    {
        [SerializeField]
        private ParticleSystem particles;
        [SerializeField]
        private Color coldColor;
        [SerializeField]
        private Color warmColor;
        private Color[] gradientColors;
        private void Awake()
        {
            // The original key colors are cached so that each change blends from them, not from
            // the previously tinted gradient.
            gradientColors = particles.colorOverLifetime.color.gradient.colorKeys.Select(x => x.color).ToArray();
        }
    
        /// <summary>
        /// This override skips the base initialization check, so it acts even before Initialize.
        /// With changeParam 0.5, the target is halfway between cold and warm, and each key becomes
        /// an even mix of its original color and that target. Key times and alpha keys are kept.
        /// </summary>
        public override void Change(float changeParam)
        {
            var newColor = Color.Lerp(coldColor, warmColor, changeParam);
            var newGradientColors = new GradientColorKey[gradientColors.Length];
            for (var index = 0; index < newGradientColors.Length; index++)
            {
                var newGradientColor = Color.Lerp(gradientColors[index], newColor, 0.5f);
                newGradientColors[index] = new GradientColorKey(newGradientColor, particles.colorOverLifetime.color.gradient.colorKeys[index].time);
            }

            var newGradient = new Gradient();
            newGradient.SetKeys(newGradientColors, particles.colorOverLifetime.color.gradient.alphaKeys);
            var colorOverLifetime = particles.colorOverLifetime;
            colorOverLifetime.color = newGradient;
        }

        protected override IEnumerator InterpolateChange(float changeParam, float speed = 0.5f)
        {
            yield return null;
        }

        protected override IEnumerator InitRoutine(float changeParam) { yield break; }

        protected override void ChangeInstantly(float changeParam) { }
    }
}
