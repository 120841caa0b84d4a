/*
 * Scene references for a stimulus item: its container and the text it writes into.
 */
using UnityEngine;
using TMPro;
using TaskPattern;

namespace CoreSpan
{
    public class CoreSpanStimulusItemViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public TMP_Text stimText;
    }

}
