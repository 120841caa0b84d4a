/*
 * Plays particle feedback on the runner: a face system for one feedback period after a response,
 * or the stimulus system for its lifetime, each handing back to the standard particles when done.
 * Every new request first stops running coroutines and all five systems, so a later call cuts off
 * an earlier display rather than overlapping it.
 */
using System.Collections;
using TaskPattern;
using UnityEngine;

namespace GamifiedRunnerTask
{
    public class GamifiedRunnerTaskParticleElements : MonoBehaviour, ITaskViewElements
    {
        [SerializeField] float feedbackDisplayTimeSeconds = 1f;

        [SerializeField] ParticleSystem standardParticles;
        [SerializeField] ParticleSystem smileFace;
        [SerializeField] ParticleSystem annoyedFace;
        [SerializeField] ParticleSystem disappointedFace;
        [SerializeField] ParticleSystem stimuliParticles;

        void Awake()
        {
            
        }

        /// <summary>
        /// isCorrect is checked first, so a correct answer shows the smile even when noResponse is
        /// also true; only a wrong answer with noResponse set shows the disappointed face.
        /// </summary>
        public void ShowFeedback(bool isCorrect, bool noResponse = false)
        {

            StopAllCoroutines();
            StopAllParticles();
            if(isCorrect)
            {
                StartCoroutine(ShowFace(smileFace));
            }

            else if(noResponse)
            {
                StartCoroutine(ShowFace(disappointedFace));
            }

            else
            {
                StartCoroutine(ShowFace(annoyedFace));
            }
            
        }

        IEnumerator ShowFace(ParticleSystem systemToShow)
        {
            systemToShow.Play();
            yield return new WaitForSeconds(feedbackDisplayTimeSeconds);
            systemToShow.Stop();
            standardParticles.Play();
        }

        public void PlayStimulus(float duration)
        {
            StartCoroutine(ShowStimulus());
            StopAllCoroutines();
            StopAllParticles();

            var mainSettings = stimuliParticles.main;
            // Shorter durations speed the particles up: duration 0.5 gives simulationSpeed 1.5,
            // and duration 1 gives 1.
            mainSettings.simulationSpeed = 1f + (1f - duration);

            StartCoroutine(ShowStimulus());
        }

        IEnumerator ShowStimulus()
        {
            stimuliParticles.Play();
            yield return new WaitForSeconds(stimuliParticles.main.startLifetime.constant);
            stimuliParticles.Stop();
            standardParticles.Play();
        }

        void StopAllParticles()
        {
            standardParticles.Stop();
            smileFace.Stop();
            annoyedFace.Stop();
            disappointedFace.Stop();
            stimuliParticles.Stop();
        }
    }
}
