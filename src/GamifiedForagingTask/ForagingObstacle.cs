using System.Collections;
using MoreMountains.InfiniteRunnerEngine;
using UnityEngine;
using UnityEngine.Events;

namespace GamifiedForagingTask
{
    /// <summary>
    /// The obstacle of the runner version of the foraging game. Placed some distance ahead, it comes
    /// at the player (who stands at z = 0) at the level's speed and raises OnReachedDistance when it
    /// arrives. Its canvas is its face: it fades out once it has been passed, and shows the right or
    /// wrong feedback of the trial.
    /// </summary>
    public class ForagingObstacle : MonoBehaviour
    {
        [SerializeField] private CanvasGroup canvas;
        [SerializeField] private GameObject successFeedback;
        [SerializeField] private GameObject failFeedback;
        /// <summary>
        /// Seconds a fade of the canvas takes.
        /// </summary>
        [SerializeField] private float fadeDuration = 0.5f;

        public UnityEvent OnReachedDistance = new UnityEvent();

        private bool reached = true;

        /// <summary>
        /// Fades the canvas in (true) or out (false).
        /// </summary>
        public IEnumerator FadeCanvas(bool visible)
        {
            float from = canvas.alpha;
            float to = visible ? 1f : 0f;
            for (float timer = 0f; timer < fadeDuration; timer += Time.deltaTime)
            {
                canvas.alpha = Mathf.Lerp(from, to, timer / fadeDuration);
                yield return null;
            }
            canvas.alpha = to;
        }

        public void SetCanvasScale(float scale)
        {
            canvas.transform.localScale = Vector3.one * scale;
        }

        /// <summary>
        /// Places the obstacle the distance ahead of the player, fresh, and sets it coming.
        /// </summary>
        public void ResetPosition(float distance)
        {
            Vector3 position = transform.localPosition;
            transform.localPosition = new Vector3(position.x, position.y, distance);
            ResetVisuals();
            reached = false;
        }

        /// <summary>
        /// The canvas shown again and the feedback of the last trial hidden.
        /// </summary>
        public void ResetVisuals()
        {
            canvas.alpha = 1f;
            successFeedback.SetActive(false);
            failFeedback.SetActive(false);
        }

        /// <summary>
        /// Shows the trial's feedback where the player stands.
        /// </summary>
        public void SuccessFeedback(bool success, Transform player)
        {
            GameObject feedback = success ? successFeedback : failFeedback;
            (success ? failFeedback : successFeedback).SetActive(false);
            feedback.transform.position = player.position;
            feedback.SetActive(true);
        }

        private void Update()
        {
            if (reached) return;

            Vector3 position = transform.localPosition;
            float z = position.z - LevelManager.Instance.Speed * Time.deltaTime;
            reached = z <= 0f;
            transform.localPosition = new Vector3(position.x, position.y, Mathf.Max(z, 0f));
            if (reached)
            {
                OnReachedDistance.Invoke();
            }
        }
    }
}
