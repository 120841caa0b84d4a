using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CoreTutorial
{
    /// <summary>
    /// Lets a task share its scene objects with a parallel tutorial by key: the task registers
    /// objects (the current stimulus, an obstacle, a matrix slot) and the tutorial asks for the
    /// screen position or sprite of the object under a key. On Start it offers itself to the
    /// context's "tutorialCoordinator" as its scene object provider.
    /// </summary>
    public class GeneralTutorialSceneObjectSource : MonoBehaviour, ITutorialSceneObjectProvider, ITutorialSceneImageProvider
    {
        private readonly Dictionary<string, List<GameObject>> entries = new Dictionary<string, List<GameObject>>();

        private void Start()
        {
            if (GlobalServiceProvider.TryGetResourceFromContext<ParallelTutorialCoordinator>(
                    GlobalServiceProvider.GetContextId(this),
                    "tutorialCoordinator",
                    out var coordinator) && coordinator != null)
            {
                coordinator.SceneObjectProvider = this;
            }
        }

        /// <summary>
        /// Registers obj under key. With allowMultiple the object is added to the ones already
        /// under the key (several obstacles on screen at once); otherwise it replaces them.
        /// </summary>
        public void SetEntry(string key, GameObject obj, bool allowMultiple = false)
        {
            if (!allowMultiple || !entries.TryGetValue(key, out var list))
            {
                list = new List<GameObject>();
                entries[key] = list;
            }
            list.Add(obj);
        }

        public void RemoveEntry(string key)
        {
            entries.Remove(key);
        }

        /// <summary>Removes obj from whichever keys hold it.</summary>
        public void RemoveEntry(GameObject obj)
        {
            foreach (var list in entries.Values)
            {
                list.Remove(obj);
            }
        }

        /// <summary>
        /// The first living object under key; destroyed objects are dropped on the way.
        /// </summary>
        private bool TryGetEntry(string key, out GameObject obj)
        {
            obj = null;
            if (key == null || !entries.TryGetValue(key, out var list))
            {
                return false;
            }
            list.RemoveAll(o => o == null);
            if (list.Count == 0)
            {
                return false;
            }
            obj = list[0];
            return true;
        }

        /// <summary>
        /// UI objects are already in screen space; other objects are projected through the main
        /// camera.
        /// </summary>
        public bool TryGetScreenPositionWithKey(string key, out Vector3 screenPosition)
        {
            screenPosition = Vector3.zero;
            if (!TryGetEntry(key, out var obj))
            {
                return false;
            }

            Vector3 position = obj.transform.position;
            Camera cam = Camera.main;
            screenPosition = obj.transform is RectTransform || cam == null
                ? position
                : cam.WorldToScreenPoint(position);
            return true;
        }

        public bool TryGetSpriteWithKey(string key, out Sprite sprite)
        {
            sprite = null;
            if (!TryGetEntry(key, out var obj))
            {
                return false;
            }

            Image image = obj.GetComponentInChildren<Image>();
            if (image != null)
            {
                sprite = image.sprite;
            }
            else
            {
                SpriteRenderer spriteRenderer = obj.GetComponentInChildren<SpriteRenderer>();
                sprite = spriteRenderer != null ? spriteRenderer.sprite : null;
            }
            return sprite != null;
        }
    }
}
