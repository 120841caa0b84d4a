/*
 * Extends the congruency timing config with a pre-task time, 0.5 by default.
 */
using EFMatCongruency;
using UnityEngine;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorTimingConfig : EFMatCongruencyTimingConfig
    {
        public float preTaskTime = 0.5f;
    }
}
