/*
 * Shows one clickable stimulus shape for a fixed response window. Setup stores the stimulus, hooks
 * the button and starts Animate. Animate shows the shape, optionally with a timer bar, hides it
 * after VisibleDuration, and destroys the object once ResponseDuration has passed. A click before
 * then raises Clicked with this instance and destroys the object early. Pause blocks clicks and
 * freezes both the pause-aware waits and the stim's own display.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using GoNoGo;

namespace GoNoGoGamified
{
    public class Collectible : MonoBehaviour
    {
        [SerializeField] GoNoGoTaskViewCollectibleStim stim;
        [SerializeField] Button button;

        public event Action<Collectible> Clicked;

        GoNoGoCollectibleStimulus stimulus;
        bool isPaused = false;

        public void Setup(GoNoGoCollectibleStimulus stimulus, bool showTimerBar)
        {
            this.stimulus = stimulus;

            button.onClick.AddListener(OnClick);
            StartCoroutine(Animate(showTimerBar));
        }

        System.Collections.IEnumerator Animate(bool showTimerBar)
        {
            stim.ShowShape(stimulus.ShapeBuildInstructions, stimulus.ResponseDuration);

            if (showTimerBar) {
                stim.StartTimer(stimulus.ResponseDuration);
            } else {
                stim.ClearTimer();
            }

            yield return StartCoroutine(WaitCoroutine(stimulus.VisibleDuration));

            stim.HideShape();

            // Waits only the remainder, so the object's total lifetime is ResponseDuration; with
            // 0.5 s visible and 2 s response it waits 1.5 s more. If ResponseDuration is not
            // larger than VisibleDuration, the loop ends at once.
            yield return StartCoroutine(WaitCoroutine(stimulus.ResponseDuration - stimulus.VisibleDuration));

            Destroy(gameObject);
        }

        void OnClick()
        {
            // Clicks during a pause are ignored and the object stays alive.
            if (isPaused) return;

            Clicked?.Invoke(this); // Notify subscriber
            Destroy(gameObject);
        }

        public void Pause(bool b)
        {
            isPaused = b;
            stim.Pause(b);
        }

        System.Collections.IEnumerator WaitCoroutine(float seconds)
        {
            float timer = 0.0f;
            // Only unpaused frames advance the timer, so a pause stretches the wait in real time.
            while (timer < seconds) {
                if (!isPaused) {
                    timer += UnityEngine.Time.deltaTime;
                }
                yield return null;
            }
        }
    }
}
