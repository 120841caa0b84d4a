/*
 * Drives a wisp's particle system from health, streak and color inputs. Awake caches the main,
 * emission and color-over-lifetime modules. WispHealthUpdate and WispStreakUpdate then set start
 * color, emission rate and start speed from gradients and curves sampled at a ratio. SetColor
 * retints the start color and gradients to a new hue and saturation and restarts the system.
 */
using UnityEngine;

namespace Listen.Wisp
{
    public class ParticleInfo : MonoBehaviour
    {
        [SerializeField]
        private Gradient           colorOverHealth;
        [SerializeField]
        private Gradient           colorOverStreak;
        [SerializeField]
        private AnimationCurve     particlesOverHealth;
        [SerializeField]
        private AnimationCurve     particlesOverStreak;
        [SerializeField]
        [Tooltip("Multiplies the initial speed.")]
        private AnimationCurve     speedOverStreak;
        /// <summary>
        /// This is the start speed read from the particle system's constant value. Both update
        /// methods scale from it rather than from the current speed.
        /// </summary>
        private float              initialSpeed;
        private ParticleSystem.MainModule main;
        private ParticleSystem.EmissionModule emission;
        private ParticleSystem.ColorOverLifetimeModule colorOverLife;

        private void Awake()
        {
            main                          = GetComponent<ParticleSystem>().main;
            emission                      = GetComponent<ParticleSystem>().emission;
            colorOverLife = GetComponent<ParticleSystem>().colorOverLifetime;
            ParticleSystem.MinMaxCurve curve = emission.rateOverTime;
            curve.mode                    = ParticleSystemCurveMode.Constant;
            initialSpeed                  = main.startSpeed.constant;
        }

        /// <summary>
        /// The speed is reset to the initial value, which removes any multiplier left by a streak
        /// update.
        /// </summary>
        public void WispHealthUpdate(float healthRatio)
        {
            main.startColor                    = colorOverHealth.Evaluate(healthRatio);
            emission.rateOverTime              = particlesOverHealth.Evaluate(healthRatio);
            main.startSpeed                    = initialSpeed;
        }

        public void WispStreakUpdate(float streakRatio)
        {
            main.startColor                    = colorOverStreak.Evaluate(streakRatio);
            emission.rateOverTime              = particlesOverStreak.Evaluate(streakRatio);
            // With an initialSpeed of 5 and a curve value of 1.5 at this ratio, particles start at
            // 7.5.
            main.startSpeed                    = initialSpeed * speedOverStreak.Evaluate(streakRatio);
        }

        public void SetColor(Color newColor)
        {
            // The modules are read again so that SetColor does not depend on Awake having run.
            InitializeReferences();

            ParticleSystem particles = GetComponent<ParticleSystem>(); 
            
            // Hue and saturation come from newColor, value comes from the current start color, and
            // alpha comes from newColor. For example, pure red applied to a start color of value
            // 0.4 gives (0.4, 0, 0).
            Color.RGBToHSV(newColor, out var newColorH, out var newColorS, out var newColorV);

            Color.RGBToHSV(main.startColor.color, out _, out _, out var ogColorV);

            Color newBaseColorRGB = Color.HSVToRGB(newColorH, newColorS, ogColorV);

            Color colorToAssign = new Color(newBaseColorRGB.r, newBaseColorRGB.g, newBaseColorRGB.b, newColor.a);
            
            main.startColor = colorToAssign;

            // The keys array is a copy, so the gradient changes only when SetKeys is called below.
            var colorKeys = colorOverStreak.colorKeys;
            
            for (int colorIndex = 0; colorIndex < colorKeys.Length; colorIndex++)
            {
                Color.RGBToHSV(colorKeys[colorIndex].color, out _, out _, out var ogColorV2);
                
                colorKeys[colorIndex].color = Color.HSVToRGB(newColorH, newColorS, ogColorV2);
            }

            if (colorOverLife.enabled)
            {
                GradientColorKey[] newColorKeys = colorOverLife.color.gradient.colorKeys;
                Gradient colorOverLifeGradient = new Gradient();
                
                for (int colorIndex = 0; colorIndex < newColorKeys.Length; colorIndex++)
                {
                    // Keys that are exactly white keep their color, and every other key takes the
                    // new hue and saturation with its own value.
                    if (newColorKeys[colorIndex].color != Color.white)
                    {
                        Color.RGBToHSV(newColorKeys[colorIndex].color, out _, out _, out var ogColorV2);
                        
                        newColorKeys[colorIndex].color = Color.HSVToRGB(newColorH, newColorS, ogColorV2);
                    }
                }
                colorOverLifeGradient.SetKeys(newColorKeys, colorOverLife.color.gradient.alphaKeys);
                colorOverLife.color = colorOverLifeGradient;
            }

            colorOverStreak.SetKeys(colorKeys, colorOverStreak.alphaKeys);
            // Stopping and playing again restarts emission with the new settings.
            particles.Stop();
            particles.Play();
        }
        
        private void InitializeReferences()
        {
            main                          = GetComponent<ParticleSystem>().main;
            emission                      = GetComponent<ParticleSystem>().emission;
            colorOverLife = GetComponent<ParticleSystem>().colorOverLifetime;
            ParticleSystem.MinMaxCurve curve = emission.rateOverTime;
            curve.mode                    = ParticleSystemCurveMode.Constant;
            // Once set, the value is kept, so a SetColor call after a streak update does not
            // capture the multiplied speed as the base.
            if (initialSpeed == 0f)
                initialSpeed              = main.startSpeed.constant;
        }
    }
}
