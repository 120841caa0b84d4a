using UnityEngine;
using UnityEngine.SceneManagement;

namespace CYVETIA.Core
{
    public static class SceneExtensions
    {
        /// <summary>
        /// The first component of the type under the scene's root objects, in their order; null
        /// when none holds one. includeInactive as in GameObject.GetComponentInChildren.
        /// </summary>
        public static T GetComponentInChildren<T>(this Scene scene, bool includeInactive) where T : Component
        {
            foreach (GameObject root in scene.GetRootGameObjects())
            {
                T component = root.GetComponentInChildren<T>(includeInactive);
                if (component != null) return component;
            }
            return null;
        }
    }
}
