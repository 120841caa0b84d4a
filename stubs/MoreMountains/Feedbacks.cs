// Stands in for the MoreMountains.Feedbacks library: a feedback list plays no effects here.
using UnityEngine;

namespace MoreMountains.Feedbacks
{
    public class MMFeedbacks : MonoBehaviour
    {
        public bool IsPlaying { get; protected set; }

        public virtual void PlayFeedbacks()
        {
            IsPlaying = false;
        }
    }
}
