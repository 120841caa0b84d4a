/*
 * Counts a time limit down each frame, shows it as hh:mm:ss and as a filling slider, and invokes
 * the level's game-over event once it reaches zero. Init must be called to start it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using MoreMountains.InfiniteRunnerEngine;

namespace GamifiedRunnerTask
{
    public class RunnerTimer : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private Slider slide;

        private float timer;
        private float initialTime;

        public void Init(float timer)
        {
            gameObject.SetActive(true);
            initialTime = timer;
            this.timer = timer;
            SetText();

        }

        private void Update()
        {
            if (timer <= 0)
                return;

            timer -= Time.deltaTime;
            SetText();

            // Fraction of time elapsed, e.g. 60 seconds with 15 left gives 0.75.
            slide.value = (initialTime - timer) / initialTime;
            
            // Disabling after the first crossing makes game-over fire only once.
            if (timer <= 0)
            {
                Debug.Log("end reached timer");
                LevelManager.Instance.OnGameOver.Invoke();
                enabled = false;
            }
            
        }

        private void SetText()
        {
            if (timer <= 0)
            {
                text.text = "00:00:00";
                return;
            }
            // For example, 3725 seconds gives 1 hour, 62 - 60 = 2 minutes and 5 seconds, shown as
            // 01:02:05.
            var hours = Mathf.FloorToInt(timer / 3600F);
            var minutes = Mathf.FloorToInt(timer / 60F) - hours * 60;
            var seconds = Mathf.FloorToInt(timer % 60F);

            text.text = hours.ToString("00") + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
            
        }
    }
}
