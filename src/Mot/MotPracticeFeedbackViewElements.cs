/*
 * Holds the scene references for practice feedback: a container plus the correct and incorrect
 * markers, which the practice stimulus view shows and hides.
 */
using InfantMonitorDataModel;
using TaskPattern;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Mot
{
    public class MotPracticeFeedbackViewElements : MonoBehaviour, ITaskViewElements
    {
        public MotTimingConfig timingConfig;
        public Transform container;
        public Transform correct;
        public Transform incorrect;
    }
}
