using BGC.UI;
using TaskPattern;

namespace VelveTor
{
    public class VelveTorTaskViewConfig : ITaskViewConfig
    {
        public bool includeProgess = false;
    }
}
