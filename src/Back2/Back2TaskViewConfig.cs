/*
 * Task view options for Back2; includeProgess defaults to off.
 */
using TaskPattern;

namespace Back2
{
    public class Back2TaskViewConfig : ITaskViewConfig
    {
        public bool includeProgess = false;
    }
}
