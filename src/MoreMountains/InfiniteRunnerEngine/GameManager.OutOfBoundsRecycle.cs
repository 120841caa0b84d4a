/*
 * Every frame, asks the LevelManager singleton whether the attached MMPoolableObject's bounds lie
 * past the recycle bounds, adding the configured margin, and if so calls Destroy on the poolable
 * object. The component is cached by TryUpdatePooledObj and fetched again only after a recycle
 * clears it.
 */
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Serialization;

namespace MoreMountains.InfiniteRunnerEngine
{
    /// <summary>
    /// This class will force destroy a game object once it's beyond the recycle bounds
    /// It needs a poolable object component to work
    /// </summary>
    [RequireComponent(typeof(MMPoolableObject))]
    public class OutOfBoundsRecycle : MonoBehaviour
    {
        /// <summary>
        /// Margin passed to CheckRecycleCondition together with the object's bounds.
        /// </summary>
        [FormerlySerializedAs("DestroyDistanceBehindBounds")] 
        [SerializeField] private float destroyDistanceBehindBounds = 5f;
        private MMPoolableObject _poolableObject;
        private bool _isPooledObjNull = true;

        private void Awake()
        {
            TryUpdatePooledObj();
        }

        protected virtual void Update()
        {
            TryUpdatePooledObj();
            // TryUpdatePooledObj runs first, so after a recycle the component is fetched again
            // before it is used.
            if (MMSingleton<LevelManager>.Instance.CheckRecycleCondition(_poolableObject.GetBounds(), destroyDistanceBehindBounds))
            {
                _poolableObject.Destroy();
                _poolableObject = null;
                // Resetting the flag makes the next Update fetch the component again if this
                // object is reused.
                _isPooledObjNull = true;
            }
        }
        
        private void TryUpdatePooledObj()
        {
            if (!_isPooledObjNull) 
                return;
            _poolableObject = GetComponent<MMPoolableObject>();
            _isPooledObjNull = false;
        }
    }
}
