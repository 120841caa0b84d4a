/*
 * Scene references for the feedback view: its timing config, a container, and the correct and
 * incorrect markers.
 */
using UnityEngine;
using TaskPattern;

namespace GoNoGo
{
    public class GoNoGoTaskFeedbackViewElements : MonoBehaviour, ITaskViewElements
    {
        public GoNoGoTaskTimingConfig timingConfig;
        public Transform container;
        public Transform correct;
        public Transform incorrect;
    }
}
