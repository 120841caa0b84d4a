using UnityEngine;

namespace CoreTutorial
{
    /// <summary>
    /// Keeps this object on another one (same position, rotation, scale and size) each frame, for a
    /// copy that lives under another parent. It removes itself once the object it was taken from
    /// (its previous parent) is gone.
    /// </summary>
    public class FollowTransform : MonoBehaviour
    {
        private GameObject objToFollow;
        private GameObject previousParent;
        private bool hadPreviousParent;

        public void SetObjToFollow(GameObject obj)
        {
            objToFollow = obj;
            Follow();
        }

        public void SetPreviousParent(GameObject parent)
        {
            previousParent = parent;
            hadPreviousParent = parent != null;
        }

        private void LateUpdate()
        {
            if (hadPreviousParent && previousParent == null)
            {
                Destroy(gameObject);
                return;
            }

            Follow();
        }

        private void Follow()
        {
            if (objToFollow == null)
                return;

            Transform followed = objToFollow.transform;
            transform.position = followed.position;
            transform.rotation = followed.rotation;
            transform.localScale = followed.localScale;
            if (transform is RectTransform rect && followed is RectTransform followedRect)
                rect.sizeDelta = followedRect.sizeDelta;
        }
    }
}
