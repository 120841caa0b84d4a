/*
 * Declares a GoNoGo timing config that adds no members to GeneralTaskTimingConfig.
 */
using TaskPattern;

namespace GoNoGo
{
    public class GoNoGoTaskTimingConfig : GeneralTaskTimingConfig
    {
        
    }
}
