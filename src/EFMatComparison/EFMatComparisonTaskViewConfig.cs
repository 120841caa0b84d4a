/*
 * Task view setting that turns the progress bar on when true.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatComparison
{
    public class EFMatComparisonTaskViewConfig : ITaskViewConfig
    {
        public bool includeProgess;
    }
}
