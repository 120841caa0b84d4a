using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace EFMatFlanker
{
    // Somewhat hacky, common subviews for our flanker tasks should share view and config classes when reasonable
    public class EFMatFlankerStimulusItemViewElements : MonoBehaviour, ITaskViewElements
    {
        /// <summary>
        /// container is toggled for visibility; image receives the sprite.
        /// </summary>
        public Transform container;
        public Image image;
    }
}
