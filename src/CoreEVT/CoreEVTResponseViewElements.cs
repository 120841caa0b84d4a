/*
 * Holds the scene references the response view drives: choice buttons, feedback display, submit,
 * skip and replay controls, audio source and grid layout.
 */
using NewMuri;
using JALVOTIA.Core;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace CoreEVT
{
    public class CoreEVTResponseViewElements : CoreResponseViewElements
    {
        public MuriButton[] buttons;
        public MuriFeedbackViewElements feedback;
        public Button feedbackContinueButton;
        public MuriButton submitButton;
        public MuriButton skipButton;
        public Button replayButton;
        public AudioSource audioSource;
        public GridLayoutGroup gridLayout;
        public RectTransform referenceRectTransform;
        public GameObject submitButtonContainer;


        /// <summary>
        /// Both start hidden. DoPresent shows the container, and trial feedback shows the continue
        /// button.
        /// </summary>
        void Awake()
        {
            container.gameObject.SetActive(false);
            feedbackContinueButton.gameObject.SetActive(false);
        }
    }
}
