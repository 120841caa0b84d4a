/*
 * Scene references for one response item: its container, button, label and an index value.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TaskPattern;

namespace CoreSpan
{
    public class CoreSpanResponseItemViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public Button button;
        public TMP_Text label;
        public int index;
    }

}
