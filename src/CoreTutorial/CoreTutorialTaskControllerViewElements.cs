/*
 * Scene component holding the tutorial's references. The assessment builder returns
 * taskViewElements and places tutorialRoot into the tros config. The listed cameras and lights are
 * meant for optional disabling.
 */
using UnityEngine;
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine.UI;

namespace CoreTutorial
{
    public class CoreTutorialTaskControllerViewElements : MonoBehaviour, ITaskViewElements
    {
        public CoreTutorialTaskViewElements taskViewElements;
        public TutorialRoot tutorialRoot;

        [Tooltip("These objects will be disabled if the stage info option to disable scene camera and lights is selected.")]
        public GameObject[] sceneCameraAndLights;
    }
}
