/*
 * Scene references for the stimulus view: its container and the shared item display.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace CoreSpan
{
    public class CoreSpanStimulusViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public CoreSpanStimulusItemViewElements stimDisplay;
    }
}
