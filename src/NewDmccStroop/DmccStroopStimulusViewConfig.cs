using TaskPattern;
using UnityEngine;

namespace NewDmccStroop
{
    /// <summary>
    /// Holds one trial's item config. The task builds a new instance before each trial.
    /// </summary>
    public class DmccStroopStimulusViewConfig : ITaskViewConfig
    {
        public DmccStroopItemConfig itemConfig;
    }
}
