/*
 * Tells the VelveTor task view whether to include progress. Progress is off by default.
 */
using RALNOFEN.UI;
using TaskPattern;

namespace NewVelveTor
{
    public class VelveTorTaskViewConfig : ITaskViewConfig
    {
        public bool includeProgess = false;
    }
}
