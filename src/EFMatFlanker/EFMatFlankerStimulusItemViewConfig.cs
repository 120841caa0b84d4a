using UnityEngine;
using TaskPattern;

namespace EFMatFlanker
{
    // Somewhat hacky, common subviews for our flanker tasks should share view and config classes when reasonable
    public class EFMatFlankerStimulusItemViewConfig : ITaskViewConfig
    {
        /// <summary>
        /// Image shown in the slot, picked from the stimulus set for each trial.
        /// </summary>
        public Sprite sprite;
    }
}
