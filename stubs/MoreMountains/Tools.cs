// Stands in for the MoreMountains.Tools library (singletons, events, pooling, swipes) used by the vendored runner engine.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace MoreMountains.Tools
{
    /// <summary>The scene's one T: set on Awake, else the first loaded one. Null when the scene holds none.</summary>
    public class MMSingleton<T> : MonoBehaviour where T : Component
    {
        protected static T _instance;
        public static T Instance
        {
            get
            {
                // When no T is in the scene this stub returns null, while the library's
                // MMSingleton creates a new GameObject carrying a T.
                if (_instance == null)
                    _instance = FindObjectOfType<T>();
                return _instance;
            }
        }
        protected virtual void Awake()
        {
            _instance = this as T;
        }
    }

    /// <summary>The first T kept across scene loads; later copies destroy themselves.</summary>
    public class MMPersistentSingleton<T> : MonoBehaviour where T : Component
    {
        protected static T _instance;
        public static T Instance
        {
            get
            {
                // Null here when no T exists, while the library's persistent singleton creates one
                // instead.
                if (_instance == null)
                    _instance = FindObjectOfType<T>();
                return _instance;
            }
        }
        protected virtual void Awake()
        {
            if (_instance == null || _instance == this)
            {
                _instance = this as T;
                DontDestroyOnLoad(transform.gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>Kept across scene loads; a newer T replaces the older one, which is destroyed.</summary>
    public class MMPersistentHumbleSingleton<T> : MonoBehaviour where T : Component
    {
        protected static T _instance;
        public static T Instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<T>();
                return _instance;
            }
        }
        protected virtual void Awake()
        {
            if (_instance != null && _instance != this)
                Destroy(_instance.gameObject);
            _instance = this as T;
            DontDestroyOnLoad(transform.gameObject);
        }
    }

    public struct MMGameEvent
    {
        public string EventName;
        public MMGameEvent(string newName) { EventName = newName; }
    }

    public interface MMEventListener<T>
    {
        void OnMMEvent(T eventType);
    }

    /// <summary>Hands each triggered event to the listeners of its type.</summary>
    public static class MMEventManager
    {
        static readonly Dictionary<System.Type, List<object>> _subscribers = new Dictionary<System.Type, List<object>>();

        public static void AddListener<T>(MMEventListener<T> listener) where T : struct
        {
            if (!_subscribers.TryGetValue(typeof(T), out var list))
                _subscribers[typeof(T)] = list = new List<object>();
            if (!list.Contains(listener))
                list.Add(listener);
        }

        public static void RemoveListener<T>(MMEventListener<T> listener) where T : struct
        {
            if (_subscribers.TryGetValue(typeof(T), out var list))
                list.Remove(listener);
        }

        public static void TriggerEvent<T>(T newEvent) where T : struct
        {
            if (!_subscribers.TryGetValue(typeof(T), out var list))
                return;
            foreach (var listener in list.ToArray())
                ((MMEventListener<T>)listener).OnMMEvent(newEvent);
        }
    }

    /// <summary>A listener starts and stops hearing its events of type T.</summary>
    public static class MMEventRegister
    {
        public static void MMEventStartListening<T>(this MMEventListener<T> caller) where T : struct => MMEventManager.AddListener(caller);

        public static void MMEventStopListening<T>(this MMEventListener<T> caller) where T : struct => MMEventManager.RemoveListener(caller);
    }

    /// <summary>Bounds of the object from its renderer or collider, else a point at its position.</summary>
    public class MMObjectBounds : MonoBehaviour
    {
        public virtual Bounds GetBounds()
        {
            if (TryGetComponent<Renderer>(out var renderer)) return renderer.bounds;
            if (TryGetComponent<Collider2D>(out var collider2D)) return collider2D.bounds;
            return new Bounds(transform.position, Vector3.zero);
        }
    }

    /// <summary>An object a pooler hands out again: destroying it only deactivates it.</summary>
    public class MMPoolableObject : MMObjectBounds
    {
        public delegate void Events();
        public event Events OnSpawnComplete;

        public virtual void Destroy()
        {
            gameObject.SetActive(false);
        }

        public virtual void TriggerOnSpawnComplete()
        {
            OnSpawnComplete?.Invoke();
        }
    }

    /// <summary>Hands out inactive copies of GameObjectToPool, making more when the pool may expand.</summary>
    public class MMObjectPooler : MonoBehaviour
    {
        public GameObject GameObjectToPool;
        public int PoolSize = 20;
        public bool PoolCanExpand = true;
        protected readonly List<GameObject> _pooledGameObjects = new List<GameObject>();

        public virtual GameObject GetPooledGameObject()
        {
            foreach (var pooled in _pooledGameObjects)
                if (pooled != null && !pooled.activeInHierarchy)
                    return pooled;
            if (GameObjectToPool == null || (!PoolCanExpand && _pooledGameObjects.Count >= PoolSize))
                return null;
            var created = Instantiate(GameObjectToPool);
            created.SetActive(false);
            _pooledGameObjects.Add(created);
            return created;
        }
    }

    public enum MMPossibleSwipeDirections { Up, Down, Left, Right }

    /// <summary>A touch zone: a release far enough from the press is a swipe, else a press.</summary>
    public class MMSwipeZone : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public float MinimalSwipeLength = 50f;
        protected MMPossibleSwipeDirections _swipeDirection;
        protected Vector2 _firstTouchPosition;

        public virtual void OnPointerDown(PointerEventData data)
        {
            _firstTouchPosition = data.position;
        }

        public virtual void OnPointerUp(PointerEventData data)
        {
            Vector2 swipe = data.position - _firstTouchPosition;
            if (swipe.magnitude < MinimalSwipeLength)
            {
                Press();
                return;
            }
            if (Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
                _swipeDirection = swipe.x > 0 ? MMPossibleSwipeDirections.Right : MMPossibleSwipeDirections.Left;
            else
                _swipeDirection = swipe.y > 0 ? MMPossibleSwipeDirections.Up : MMPossibleSwipeDirections.Down;
            Swipe();
        }

        protected virtual void Swipe() { }
        protected virtual void Press() { }
    }

    public static class MMDebug
    {
        public static RaycastHit2D RayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, Color color, bool drawGizmo = false)
        {
            // color and drawGizmo are ignored here, whereas the library's MMDebug.RayCast draws
            // the ray in the scene view when drawGizmo is set.
            return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
        }
    }

    public static class MMCoroutine
    {
        public static IEnumerator WaitFor(float seconds)
        {
            yield return new WaitForSeconds(seconds);
        }
    }

    public static class MMSceneLoadingManager
    {
        public static void LoadScene(string sceneToLoad)
        {
            SceneManager.LoadScene(sceneToLoad);
        }
    }

    public static class MMAnimatorExtensions
    {
        public static void UpdateAnimatorBoolIfExists(this Animator animator, string parameterName, bool value)
        {
            if (animator != null)
                animator.SetBool(parameterName, value);
        }
    }
}
