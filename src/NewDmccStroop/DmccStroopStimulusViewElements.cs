using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;

namespace NewDmccStroop
{
    /// <summary>
    /// Scene references for the stimulus view.
    /// </summary>
    public class DmccStroopStimulusViewElements : CoreStimulusViewElements
    {
        public DmccStroopStimulusItemViewElements stimA;
        public DmccStroopStimulusItemViewElements stimB;

        /// <summary>
        /// Used by the stimulus view to remove the cloned flanker patches.
        /// </summary>
        public void DestroyElements(GameObject gameObject)
        {
            Destroy(gameObject);
        }
    }
}
