/*
 * Scene references for one stimulus: the container is toggled for show and hide, the image holds
 * shape targets, and two texts hold the label and letter-number target.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchStimulusItemViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public Image image;
        public TMP_Text label;
        public TMP_Text letterNumStim;
    }
}
