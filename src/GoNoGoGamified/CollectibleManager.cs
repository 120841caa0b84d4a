/*
 * Spawns and times one collectible per trial and records how the player responded.
 * DispatchCollectibles starts AnimateCollectible only while fewer collectibles have been handled
 * than the trial number. That coroutine waits until the stimulus AppearTime on the manager's own
 * pause-aware clock, then spawns the prefab and registers it with the tutorial object source. It
 * then waits ResponseDuration. A click stores a Response with the click time, while a collectible
 * still present when the wait ends stores one with ResponseTimeEpoch -1. Callers read Response and
 * reset it with ClearResponse, and ClearAllState resets counters, clock and any live coroutine or
 * object.
 */
using System.Collections;
using UnityEngine;

using RALNOFEN.Utility;
using CoreTutorial;
using GoNoGo;

namespace GoNoGoGamified
{
    public class CollectibleManager : MonoBehaviour
    {
        [SerializeField] GeneralTutorialSceneObjectSource tutorialSceneObjectSource;

        [Header("Collectibles")]
        [SerializeField] Collectible prefab;
        [SerializeField] Transform container;

        /// <summary>
        /// Compared with TrialNumber so repeated dispatch calls for the same trial spawn nothing
        /// more: with TrialNumber 3 and 2 handled, one spawn happens and the count becomes 3, and
        /// the next call with 3 is skipped.
        /// </summary>
        int totalNumHandled = 0; // Total num of stim that has been shown
        double appearTimeEpoch = 0.0;

        Coroutine activeCoroutine = null;
        Collectible spawnedCollectible = null;
        public GoNoGoCollectibleResponse Response { get; private set; }

        bool isPaused = false;

        // Cumulative time is for runner data collection & consistent spawn time
        float cumulativeTime = 0.0f;

        public void Setup()
        {
            cumulativeTime = 0.0f;
        }

        void Update()
        {
            if (!isPaused) {
                cumulativeTime += UnityEngine.Time.deltaTime;
            }
        }

        public void ClearAllState()
        {
            totalNumHandled = 0;
            appearTimeEpoch = 0.0;
            cumulativeTime = 0.0f;
            isPaused = false;

            // Stop any active animation coroutine
            if (activeCoroutine != null) {
                StopCoroutine(activeCoroutine);
                activeCoroutine = null;
            }

            // Destroy any active collectible GameObject
            if (spawnedCollectible != null) {
                Destroy(spawnedCollectible.gameObject);
                spawnedCollectible = null;
            }

            // Clear the response
            ClearResponse();
        }

        public void ClearResponse()
        {
            Response = null;
        }

        public void DispatchCollectibles(GoNoGoTaskResponseViewConfig trialConfig) // Called by task flow manager
        {
            if (totalNumHandled < trialConfig.TrialNumber) {
                // The current clock value is passed as a snapshot; with AppearTime 5 and
                // cumulativeTime 3.2 the coroutine waits 1.8 unpaused seconds, and an AppearTime
                // already passed spawns at once.
                activeCoroutine = StartCoroutine(AnimateCollectible(trialConfig.ItemConfig.Trial.CollectibleStimulus, cumulativeTime, trialConfig.ShowPerStimuliTimerBar));
                totalNumHandled += 1;
            }
        }

        System.Collections.IEnumerator AnimateCollectible(GoNoGoCollectibleStimulus stimulus, float currentTime, bool showStimTimer)
        {
            // Stimulus timing
            var waitDuration1 = stimulus.AppearTime - currentTime;
            if (waitDuration1 > 0) {
                yield return StartCoroutine(WaitCoroutine(waitDuration1));
            }

            // Actual stimulus show and wait for response
            spawnedCollectible = SpawnCollectible(stimulus, showStimTimer);
            appearTimeEpoch = Epoch.Time;
            tutorialSceneObjectSource.SetEntry("Collectible", spawnedCollectible.gameObject, false);

            yield return StartCoroutine(WaitCoroutine(stimulus.ResponseDuration));

            // Unity's overloaded null check treats a destroyed collectible as null, so one that
            // was clicked skips this branch and keeps its click response.
            if (spawnedCollectible != null) {
                Response = new GoNoGoCollectibleResponse {
                    AppearTimeEpoch = appearTimeEpoch,
                    ResponseTimeEpoch = -1.0
                };
                DestroyStim(spawnedCollectible);
            }
        }

        Collectible SpawnCollectible(GoNoGoCollectibleStimulus stimulus, bool showStimTimer)
        {
            var o = Instantiate(prefab, container);
            o.Setup(stimulus, showStimTimer);

            o.Clicked += OnCollectibleClicked;

            return o;
        }

        void OnCollectibleClicked(Collectible collectible)
        {
            // A mismatch is only logged; the response is still recorded and the clicked object
            // destroyed.
            if (collectible != spawnedCollectible) {
                Debug.LogError("Clicked collectible is not active collectible?");
            }
            Response = new GoNoGoCollectibleResponse {
                AppearTimeEpoch = appearTimeEpoch,
                ResponseTimeEpoch = Epoch.Time
            };
            DestroyStim(collectible);
        }

        public void Pause(bool b)
        {
            isPaused = b;
            // Forwards the pause so the collectible's own timers and click handling freeze too.
            if (spawnedCollectible != null) {
                spawnedCollectible.Pause(b);
            }
        }

        /// <summary>
        /// With no argument it targets the current spawned collectible and returns quietly if there
        /// is none.
        /// </summary>
        public void DestroyStim(Collectible collectible=null)
        {
            if (collectible == null) collectible = spawnedCollectible;
            if (collectible == null) return;


            tutorialSceneObjectSource.RemoveEntry("Collectible");
            Destroy(collectible.gameObject);
        }

        System.Collections.IEnumerator WaitCoroutine(float seconds)
        {
            float timer = 0.0f;
            while (timer < seconds) {
                if (!isPaused) {
                    timer += UnityEngine.Time.deltaTime;
                }
                yield return null;
            }
        }
    }
}
