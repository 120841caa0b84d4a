/*
 * View configuration holding a single includeProgess flag for the task view.
 */
using TaskPattern;

namespace Mot{
    public class MotTaskViewConfig: ITaskViewConfig{
        public bool includeProgess;
    }
}
