/*
 * Plays a teleport in or out over MAX_TELEPORT_TIMER seconds by driving this object's material and
 * the player's shared material from one normalized timer. BeginEffect resets the timer, turns on
 * the warp particles, swaps the player's shader and lays out a column of beam particles. Update
 * then advances the timer each frame; when the timer runs out, it stops the warp emission and
 * deactivates this GameObject. Update only runs while the GameObject is active, so it must be
 * active for the effect to progress.
 */
using UnityEngine;

namespace DorbeDex.Garrerix {
    public class TeleportEffect : MonoBehaviour {
        [SerializeField]
        Material defaultMat;
        [SerializeField]
        Material phaseInMat;
        [SerializeField]
        Color startColor;
        [SerializeField]
        Gradient inGradient;
        [SerializeField]
        Gradient outGradient;
        [SerializeField]
        int numBeamParticles = 100;
        [SerializeField]
        float beamLength = 7.5f;
        [SerializeField]
        ParticleSystem warpParticles; //different warp particle systems for different character
        [SerializeField]
        ParticleSystem beamUpParticles; //ditto
        [SerializeField]
        ParticleSystem beamDownParticles; //ditto

        Color colorLerp = new Color(1, 1, 1, 1);
        Vector2 offsetLerp = new Vector2(0, 1);
        float teleportTimer = MAX_TELEPORT_TIMER;
        
        ParticleSystem beamParticles;

        public const float MAX_TELEPORT_TIMER = 1.667f;

        bool effectStarted = false;
        bool teleportIn;

        void Update() {
            if(effectStarted) {
                // timerLerp runs from 0 to 1 when teleporting in and from 1 to 0 when teleporting
                // out; it is read before the timer is decremented, so it stays between 0 and 1.
                float timerLerp = teleportIn ? 1 - teleportTimer / MAX_TELEPORT_TIMER : teleportTimer / MAX_TELEPORT_TIMER;
                float timeDiff = Time.deltaTime / MAX_TELEPORT_TIMER;
                
                // Looking one frame ahead, magnitude rises as timerLerp*4 up to 0.25 and then
                // follows (0.75 - timerLerp) squared, which is zero past 0.75; e.g. timerLerp 0.2
                // gives 0.8 and 0.5 gives 0.0625.
                if(timerLerp + timeDiff > 0.25f) {
                    GetComponent<Renderer>().material.SetFloat("_Magnitude", Mathf.Clamp01(1 - timerLerp - 0.25f) * (1 - timerLerp - 0.25f));
                } else {
                    GetComponent<Renderer>().material.SetFloat("_Magnitude", timerLerp * 4);
                }

                teleportTimer -= Time.deltaTime;
                Player player = Player.instance;
                player.sharedMaterial.SetFloat("_PhaseTime", timerLerp * 1.5f);

                // Alpha climbs as timerLerp*3 in the first half (0.2 gives 0.6) and afterwards
                // eases toward 1 by a fraction of timerLerp/2 per frame.
                if(timerLerp < 0.5f) {
                    colorLerp.a = Mathf.Min(1.5f, timerLerp * 3);
                } else {
                    colorLerp.a = Mathf.Lerp(colorLerp.a, 1, timerLerp / 2);
                }
                player.sharedMaterial.color = colorLerp;
                
                offsetLerp.y = timerLerp;
                GetComponent<Renderer>().material.SetTextureOffset("_BumpMap", offsetLerp);

                // Teleporting in restores the default shader and a white tint; after teleporting
                // out, the player keeps the phase shader.
                if(teleportTimer <= 0) {
                    if(teleportIn) {
                        Player.instance.sharedMaterial.shader = defaultMat.shader;
                        Player.instance.sharedMaterial.color = Color.white;
                    }
                    ParticleSystem.EmissionModule em = warpParticles.emission;
                    em.enabled = false;
                    effectStarted = false;
                    gameObject.SetActive(false);
                }
            }
        }

        public bool IsEffectPlaying() {
            return effectStarted;
        }

        public void BeginEffect(bool teleportIn) {
            this.teleportIn = teleportIn;
            teleportTimer = MAX_TELEPORT_TIMER;
            //Start warp effect
            ParticleSystem.EmissionModule em = warpParticles.emission;
            em.enabled = true;
            effectStarted = true;
            Player.instance.sharedMaterial.shader = phaseInMat.shader;
            if(teleportIn) {
                // Teleporting in starts the player falling at 5 units per second.
                Player.instance.GetComponent<Rigidbody2D>().linearVelocity = Vector2.down * 5.0f;
            }

            //Start beam effect
            beamParticles = teleportIn ? beamDownParticles : beamUpParticles;
            beamParticles.Emit(numBeamParticles);
            // The freshly emitted particles are read back and placed in a vertical column
            // beamLength tall, spaced beamLength/numBeamParticles apart: with the defaults that is
            // 7.5/100 = 0.075, so the last one sits at y = 7.425.
            ParticleSystem.Particle[] beamPartsArr = new ParticleSystem.Particle[numBeamParticles];
            beamParticles.GetParticles(beamPartsArr);
            var pos = Vector3.zero;
            for(int i = 0; i < numBeamParticles; i++) {
                beamPartsArr[i].position = pos;
                pos.y += beamLength / numBeamParticles;
            }
            beamParticles.SetParticles(beamPartsArr, numBeamParticles);
        }
    }
}
