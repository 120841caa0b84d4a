/*
 * Stimulus view settings: item and timing values, plus the switch and pixel padding for fitting
 * the arena to the screen height.
 */
using TaskPattern;
using UnityEngine;

namespace Mot
{
    public class MotStimulusViewConfig : ITaskViewConfig
    {
        public MotItemConfig itemConfig;
        public MotTimingConfig timingConfig;
        public bool circleFitsScreenSize;
        public int circleResizePadding;
    }
}
