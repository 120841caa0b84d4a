/*
 * Same lookup as DDOLSingleton but without creation: instance is the cached or first found T, or
 * null when none exists or after OnApplicationQuit. Static fields are separate for each T.
 */
using UnityEngine;

namespace DorbeDex.Garrerix
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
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
                    if(_instance == null)
                    {
                        // A null result leaves _instance null, so the search repeats on the next
                        // access.
                        _instance = (T)FindObjectOfType(typeof(T));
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
