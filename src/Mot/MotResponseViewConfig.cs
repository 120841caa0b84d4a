/*
 * Response view settings; only the timing values are read here, for the feedback delay. Item
 * settings and button padding sit alongside.
 */
using RALNOFEN.StateManagement;
using TaskPattern;
using UnityEngine;

namespace Mot
{
    public class MotResponseViewConfig : ITaskViewConfig
    {
        public MotTimingConfig timingConfig;
        public MotItemConfig itemConfig;
        public float buttonPadding;
    }
}
