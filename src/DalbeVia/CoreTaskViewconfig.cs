using TaskPattern;

namespace JALVOTIA.Core
{
    /// <summary>
    /// Task view options shared by the Jalvotia tasks; progress is off unless a builder turns it on.
    /// </summary>
    public class CoreTaskViewconfig : ITaskViewConfig
    {
        public bool includeProgess;
    }
}
