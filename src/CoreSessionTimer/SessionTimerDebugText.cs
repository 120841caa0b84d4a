/*
 * Shows the elapsed time of one session timer in a TextMeshPro label each frame, or "No active
 * session" when none is held; the object starts hidden and shows only after SetShow(true).
 */
using TMPro;
using UnityEngine;

namespace CoreSessionTimer
{
    public class SessionTimerDebugText : MonoBehaviour
    {
        [SerializeField] private TMP_Text sessionText;
            
        SessionTimer sessionTimer;
        
        private void Awake()
        {
            gameObject.SetActive(false);
        }

        public void SetShow(bool shouldShow)
        {
            gameObject.SetActive(shouldShow);
        }


        /// <summary>
        /// An empty key keeps the timer already held, while a key with no timer clears it.
        /// </summary>
        public void SetSessionTimerKey(string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                sessionTimer = SessionTimerManager.Instance.GetTimer(key);
            }
        }

        private void Update()
        {
            if (sessionTimer != null)
            {
                sessionText.text = $"Session Time: {sessionTimer.GetCurrentElapsedTime():F1}";
            }
            else
            {
                sessionText.text = "No active session";
            }
        }
    }
}
