using RALNOFEN.UI;
using TaskPattern;

namespace VelveTor
{
    public class VelveTorTaskViewConfig : ITaskViewConfig
    {
        public bool includeProgess = false;
    }
}
