using UnityEngine;

namespace MoreMountains.Feedbacks
{
    /// <summary>
    /// Added to the Ghost prefab, this class will be used to bind the death animation's 
    /// end with the deactivation of the object.
    /// </summary>
    public class DemoGhost : MonoBehaviour
    {
		/// <summary>
		/// Deactivates the Ghost on animation end (used via animation events)
		/// </summary>
		public virtual void OnAnimationEnd()
        {
            // Unity calls this by name from an animation event, so it has to stay public and keep
            // this name.
            gameObject.SetActive(false);
        }
    }
}
