/*
 * A countdown bar for one item. Update shrinks the fill to remaining/max each frame until the time
 * runs out, then hides the bar. A maxTime of -1 means no timer is running.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GoNoGo {
    public class GoNoGoTaskViewItem : MonoBehaviour {
        [SerializeField] private GameObject timer;
        [SerializeField] private Image timerInnerFill;

        /// <summary>
        /// -1 marks the timer as off, and Update ignores the timer until maxTime is positive.
        /// </summary>
        private float remainingTime = -1;
        private float maxTime = -1;

        protected bool isPaused;

        protected virtual void Awake() {
            ClearTimer();
        }

        protected virtual void Update() {
            if (isPaused) return;

            // Example: with StartTimer(1.5, 3) the fill starts at 0.5 and drains. It is cleared on
            // the first frame after remainingTime goes below 0.
            if (maxTime > 0) {
                if (remainingTime < 0) {
                    ClearTimer();
                    return;
                }

                timerInnerFill.fillAmount = remainingTime / maxTime;
                remainingTime -= Time.deltaTime;
            }
        }

        public void StartTimer(float duration) => StartTimer(duration, duration);

        /// <summary>
        /// A remaining time below the max shows a bar that has already drained part way. If maxTime
        /// is 0 or less, the bar stays visible but never updates.
        /// </summary>
        public void StartTimer(float remainingTime, float maxTime) {
            timer.gameObject.SetActive(true);
            this.remainingTime = remainingTime;
            this.maxTime = maxTime;
        }

        public void ClearTimer() {
            timer.gameObject.SetActive(false);
            maxTime = -1;
            remainingTime = -1;
        }

        public void Pause(bool b) {
            isPaused = b;
        }
    }
}
