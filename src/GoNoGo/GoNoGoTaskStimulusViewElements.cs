/*
 * Scene references for the stimulus view, covering the container it activates and the rules text.
 */
using TaskPattern;
using TMPro;
using UnityEngine;

namespace GoNoGo {
    public class GoNoGoTaskStimulusViewElements : MonoBehaviour, ITaskViewElements {
        public Transform Container;
        public TMP_Text RulesText;
    }
}
