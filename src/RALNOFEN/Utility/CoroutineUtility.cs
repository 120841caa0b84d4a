using System;
using System.Collections;
using UnityEngine;

namespace RALNOFEN.Utility
{
    public static class CoroutineUtility
    {
        /// <summary>A component that lives across scenes, for code that is not a MonoBehaviour to start coroutines on.</summary>
        private class CoroutineHost : MonoBehaviour { }

        private static CoroutineHost host;

        public static MonoBehaviour Mono
        {
            get
            {
                if (host == null)
                {
                    GameObject gameObject = new GameObject("CoroutineUtility");
                    UnityEngine.Object.DontDestroyOnLoad(gameObject);
                    host = gameObject.AddComponent<CoroutineHost>();
                }

                return host;
            }
        }

        /// <summary>
        /// Runs for duration seconds of game time: each frame calls onTick with the time elapsed
        /// (below duration), then onComplete once.
        /// </summary>
        public static IEnumerator TimedCoroutineForwardTime(float duration, Action<float> onTick, Action onComplete = null)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                onTick?.Invoke(elapsed);
                yield return null;
                elapsed += UnityEngine.Time.deltaTime;
            }

            onComplete?.Invoke();
        }
    }
}
