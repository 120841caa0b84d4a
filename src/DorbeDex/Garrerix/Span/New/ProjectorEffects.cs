/*
 * Makes a sprite's material flicker by setting three shader properties every frame from a single
 * random draw. Reading sr.material gives this renderer its own material copy, so other sprites are
 * unaffected.
 */
using UnityEngine;

namespace DorbeDex.Garrerix.Span.New
{
    public class ProjectorEffects : MonoBehaviour
    {
        private SpriteRenderer sr;

        private System.Random rand;

        private void Start()
        {
            sr = GetComponent<SpriteRenderer>();
            rand = new System.Random();
        }

        private void Update()
        {
            var seed = (float)rand.NextDouble();
            // Only the first draw is used. These two further draws just advance the generator.
            rand.NextDouble();
            rand.NextDouble();

            // For example, seed 0.52 gives aberration 1.04, displacement strength 0.04 and offset
            // 0.52. Any seed below 0.45 or above 0.55 pins all three values to their lower or
            // upper limits together.
            sr.material.SetFloat("_Abberation", Mathf.Clamp(seed * 2f, 0.9f, 1.1f));
            sr.material.SetFloat("_DisplacementStrength", Mathf.Clamp(-1f + seed * 2f, -0.1f, 0.1f));
            sr.material.SetFloat("_DisplacementOffset", Mathf.Clamp(seed, 0.45f, 0.55f));
        }
    }
}
