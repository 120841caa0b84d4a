/*
 * Passes the timing config to the response view; the task builds a new one for each trial.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatCongruency
{
    public class EFMatCongruencyResponseViewConfig : ITaskViewConfig
    {
        public EFMatCongruencyTimingConfig timingConfig;
	}
}
