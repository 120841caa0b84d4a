/*
 * Lazily resolves one shared component of type T. The instance getter returns the cached object,
 * otherwise searches the loaded scenes, and failing that builds a new GameObject carrying T. Once
 * OnApplicationQuit has run on any such component, the getter returns null.
 */
using UnityEngine;

namespace DorbeDex.Garrerix
{
    public abstract class DDOLSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance = null;

        private static object _lock = new object();
        public static T instance
        {
            get
            {
                if (appIsQuitting)
                {
                    return null;
                }
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        // Only an object created below is marked DontDestroyOnLoad; one found here
                        // keeps its normal scene lifetime.
                        _instance = (T)FindObjectOfType(typeof(T));

                        if (_instance == null)
                        {
                            var go = new GameObject();
                            {
                                _instance = go.AddComponent<T>();
                                go.name = typeof(T).ToString();

                                DontDestroyOnLoad(go);
                            }
                        }
                    }
                    return _instance;
                }
            }
        }

        private static bool appIsQuitting = false;
        public void OnApplicationQuit()
        {
            appIsQuitting = true;
        }
    }
}
