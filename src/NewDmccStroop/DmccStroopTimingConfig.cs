/*
 * Stroop timing values with defaults; the stimulus view reads stimPart1Delay and stimulusDuration
 * through the item config's timingConfig.
 */
using TaskPattern;
using UnityEngine;

namespace NewDmccStroop
{
    public class DmccStroopTimingConfig : GeneralTaskTimingConfig
    {
        public float blankDuration;
        public float stimPart1Delay;
        public float stimulusDuration = 20.0f;
        public float iti = 0.9f;
        public float stimPart2Delay = 1.0f;
    }
}
