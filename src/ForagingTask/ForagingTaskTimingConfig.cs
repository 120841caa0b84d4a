using UnityEngine;
using TaskPattern;

namespace ForagingTask
{
    /// <summary>
    /// Declares no members; ForagingTask casts timing settings to this type.
    /// </summary>
    public class ForagingTaskTimingConfig : GeneralTaskTimingConfig
    {
        
    }
}
