/*
 * Scene references for the remedial splash screen: its container and the ready button.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TaskPattern;

namespace EFMat {
    public class EFMatRemedialSplashViewElements: MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public Button readyButton;
    }
}
