using TaskPattern;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace VoiceTask
{
    // Inherit the Controller View elements
    public class VoiceTaskControllerViewElements : GeneralTaskControllerViewElements, ITaskViewElements
    {
        /// <summary>
        /// TaskViewElements supplies the stimulus and response view elements the builder passes to
        /// each view.
        /// </summary>
        public Transform container;
        // Task View Elements
        public VoiceTaskViewElements TaskViewElements;

        void Awake()
        {
        }
    }
}
