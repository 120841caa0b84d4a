/*
 * Task view config with a single progress-display flag.
 */
using EFMat;
using TaskPattern;

namespace Ufov
{
    public class UfovTaskViewConfig : ITaskViewConfig
    {
        public bool includeProgess;
    }
}
