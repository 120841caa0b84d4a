using UnityEngine;
using TaskPattern;

namespace ForagingTask
{
    /// <summary>
    /// ForagingTask casts timing settings to this type. cueTime is in seconds, as trialTimeoutTime.
    /// </summary>
    public class ForagingTaskTimingConfig : GeneralTaskTimingConfig
    {
        public float cueTime;
    }
}
