/*
 * Settings for ChegssTaskView; holds a single progress flag.
 */
using TaskPattern;

namespace Chegss {
    public class ChegssTaskViewConfig: ITaskViewConfig {
        public bool includeProgess;
    }
}
