/*
 * Aims a short laser shot from this singleton at a target transform. SetLaserTo plays the laser
 * sound, shows the base and beam sprites, and resets the 0.2 s timer. Each Update during that time
 * turns the base to face the target, stretches the beam child to reach it, and hides both sprites
 * when the timer runs out. Start must have run first, since it finds the beam and measures its
 * width.
 */
using UnityEngine;

namespace DorbeDex.Garrerix.Span.Scene
{
    public class Laser : Singleton<Laser>
    {
        [SerializeField] private PlayerSounds playerSounds;
        Vector2 screenPoint;
        const float domeRadius = 2.1213202f; // half the diagonal of the square stim
        Transform targetTransform;
        Transform beam;
        const float totalLaserTime = 0.2f;

        float laserTime = totalLaserTime;
        float laserDefaultWidth;

        void Start()
        {
            beam = transform.GetChild(0);
            laserDefaultWidth = beam.GetComponent<SpriteRenderer>().bounds.size.x;
        }

        void Update()
        {
            if (laserTime > 0 && targetTransform != null)
            {
                laserTime -= Time.deltaTime;
                // The rim point of the dome at the rotation from the previous aim, worked out
                // before this frame's rotation is applied.
                Vector2 swivelMaxPos = transform.rotation * (Vector2.right * domeRadius);
                Vector2 targetPos = (targetTransform.position - transform.position);

                // Vector2.Angle only returns 0 to 180 degrees, so targets below are mirrored. For
                // example, a target straight down gives 90, which becomes 270.
                float targetRotation = Vector2.Angle(Vector2.right, targetPos);
                if (targetPos.y < 0)
                {
                    targetRotation = 360f - targetRotation;
                }
                transform.rotation = Quaternion.Euler(Vector3.forward * targetRotation);

                // Scales the beam along x to the rim-to-target distance, divided by the world
                // width the sprite had at Start.
                beam.transform.localScale = new Vector3((swivelMaxPos - targetPos).magnitude / laserDefaultWidth, 1f, 1f);

                if (laserTime <= 0)
                {
                    GetComponent<SpriteRenderer>().enabled = false;
                    beam.GetComponent<SpriteRenderer>().enabled = false;
                }
            }
        }
        public static void SetLaserTo(Transform targetTransform)
        {
            instance.playerSounds.PlayLaserClip();
            instance.targetTransform = targetTransform;
            instance.laserTime = totalLaserTime;
            instance.GetComponent<SpriteRenderer>().enabled = true;
            instance.beam.GetComponent<SpriteRenderer>().enabled = true;
            // Aims at once in the same frame instead of waiting for the next Update.
            instance.Update();
        }

        public static void SetLaserColor(Color color)
        {
            instance.GetComponent<SpriteRenderer>().material.color = color;
            instance.beam.GetComponent<SpriteRenderer>().material.color = color;
        }
    }
}
