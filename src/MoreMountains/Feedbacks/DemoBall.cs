using System.Collections;
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.Feedbacks
{
    public class DemoBall : MonoBehaviour
    {
        /// the amount of time to destroy this object after it's been instantiated
        public float LifeSpan = 2f;
        /// the feedbacks to play when the object dies
        public MMFeedbacks DeathFeedback;

        /// <summary>
        /// On Start, we launch our ProgrammedDeath coroutine
        /// </summary>
        protected virtual void Start()
		{

            StartCoroutine(ProgrammedDeath());
        }

        /// <summary>
        /// Destroys the object after a certain time
        /// </summary>
        /// <returns>The death.</returns>
        protected virtual IEnumerator ProgrammedDeath()
        {
            // LifeSpan is in seconds. With the default of 2, the ball is hidden two seconds after
            // Start.
            yield return MMCoroutine.WaitFor(LifeSpan);

            DeathFeedback?.PlayFeedbacks();

            // The object is only deactivated, never destroyed. The death feedback plays first, and
            // is skipped when none is assigned.
            gameObject.SetActive(false);
        }
    }
}
