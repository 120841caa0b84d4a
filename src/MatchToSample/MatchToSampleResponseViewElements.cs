/*
 * Scene references the response view drives: the choice buttons, submit and skip buttons, feedback
 * display, grid layout and its reference rect.
 */
using NewMuri;
using JALVOTIA.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MatchToSample {
    public class
        MatchToSampleResponseViewElements : CoreResponseViewElements
    {
        public MuriButton[] buttons;
        public MuriFeedbackViewElements feedback;
        public Button feedbackContinueButton;
        public MuriButton submitButton;
        public MuriButton skipButton;

        public GridLayoutGroup gridLayout;
        public RectTransform referenceRectTransform;
        public GameObject submitButtonContainer;

        /// <summary>
        /// Starts hidden: the container until the view presents, the continue button until feedback
        /// asks for it.
        /// </summary>
        private void Awake() {
            container.gameObject.SetActive(false);
            feedbackContinueButton.gameObject.SetActive(false);
            
        }
        
    }
}
