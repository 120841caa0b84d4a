/*
 * Shows one of four feedback images, chosen by whether the answer was correct and by the feedback
 * style.
 */
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace DirectionTask
{
    public class DirectionTaskFeedbackItemImageElements : MonoBehaviour, ITaskViewElements
    {
        /// <summary>
        /// The four images are assigned in the inspector, and ShowFeedback touches every one of
        /// them on each call.
        /// </summary>
        [field: SerializeField] public RawImage CorrectImageCheck   { get; private set; }
        [field: SerializeField] public RawImage IncorrectImageCheck { get; private set; }
        [field: SerializeField] public RawImage CorrectImageThumb   { get; private set; }
        [field: SerializeField] public RawImage IncorrectImageThumb { get; private set; }

        void Awake() { }

        /// <summary>
        /// All four images are deactivated first, so only the chosen one stays visible. Checkmark
        /// selects the check images, and any other FeedbackTypeEnum value falls through to the
        /// thumb images.
        /// </summary>
        public void ShowFeedback(bool isCorrect, Stimuli.ITestingFeatures.FeedbackTypeEnum feedbackType)
        {
            CorrectImageCheck.gameObject.SetActive(false);
            IncorrectImageCheck.gameObject.SetActive(false);
            CorrectImageThumb.gameObject.SetActive(false);
            IncorrectImageThumb.gameObject.SetActive(false);

            if (feedbackType == Stimuli.ITestingFeatures.FeedbackTypeEnum.Checkmark)
            {
                if(isCorrect)
                    CorrectImageCheck.gameObject.SetActive(true);
                else
                    IncorrectImageCheck.gameObject.SetActive(true);
            }
            else
            {
                if(isCorrect)
                    CorrectImageThumb.gameObject.SetActive(true);
                else
                    IncorrectImageThumb.gameObject.SetActive(true);
            }
            
        }
        
        
    }
}
