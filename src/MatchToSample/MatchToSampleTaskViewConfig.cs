/*
 * Task view settings, holding only the includeProgess flag.
 */
using TaskPattern;
using UnityEngine;

namespace MatchToSample {
    public class MatchToSampleTaskViewConfig : ITaskViewConfig {
        public bool includeProgess;
    }
}
